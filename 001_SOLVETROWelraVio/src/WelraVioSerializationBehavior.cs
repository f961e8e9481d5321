using System.Diagnostics;
using System.Drawing.Design;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
namespace SOLVETRO.WelraVio
{
	#region WelraVioSerializationBehavior class
	/// <summary>
	/// SerializationBehavior class for the WelraVio domain model.
	/// </summary>
	public sealed class WelraVioSerializationBehavior : WelraVioSerializationBehaviorBase
	{
		#region Constructor, domain model reference, instance
		/// <summary>
		/// Created on the first read of Instance and never reset, so every caller shares one
		/// behavior object.
		/// </summary>
		private static WelraVioSerializationBehavior instance;
		/// <summary>
		/// Returns the singleton serialization behavior instance.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static WelraVioSerializationBehavior Instance
		{
			get
			{
				// The private constructor leaves this getter as the only way to obtain an
				// instance.
				if (instance == null)
					instance = new WelraVioSerializationBehavior();
				return instance;
			}
		}
		/// <summary>
		/// Constructs an instance of the WelraVioSerializationBehavior serialization behavior.
		/// </summary>
		private WelraVioSerializationBehavior()
		{
		}
		#endregion
	}
	#endregion
}

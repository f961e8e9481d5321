/*
 * Exposes one lazily created instance of a sealed helper derived from
 * WelraVioSerializationHelperBase; callers reach it only through Instance, since the constructor
 * is private.
 */
namespace SOLVETRO.WelraVio
{
	#region WelraVioSerializationHelper
	public sealed class WelraVioSerializationHelper : WelraVioSerializationHelperBase
	{
		private static WelraVioSerializationHelper instance;
		private WelraVioSerializationHelper()
		{
		}
		/// <summary>
		/// Helper property to get the singleton instance of this class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public static WelraVioSerializationHelper Instance
		{
			[global::System.Diagnostics.DebuggerStepThroughAttribute()]
			get
			{
				// The object is built on the first read of Instance, and later reads return that
				// same stored reference.
				if (instance == null)
				{
					instance = new WelraVioSerializationHelper();
				}
				return instance;
			}
		}
	}
	#endregion
}

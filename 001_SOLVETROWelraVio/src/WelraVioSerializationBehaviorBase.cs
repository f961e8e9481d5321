namespace SOLVETRO.WelraVio
{
	#region WelraVioSerializationBehaviorBase class
	/// <summary>
	/// SerializationBehavior class for the WelraVio domain model.
	/// </summary>
	[global::System.CLSCompliant(true)]
	public abstract class WelraVioSerializationBehaviorBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		protected WelraVioSerializationBehaviorBase()
		{
		}
	}
	#endregion
}

namespace SOLVETRO.WelraVio
{
    using System;
    using System.Collections.Generic;
    using global::Microsoft.VisualStudio.Modeling;
    using global::Microsoft.VisualStudio.Modeling.Design;

	/// <summary>
	/// Represents the domain class StopEvent.
	/// This class inherits the <see cref="global::SOLVETRO.WelraVio.Element"/> domain class.
	/// </summary>
	[CLSCompliant(true)]
	[DomainObjectId("a782a46f-ea40-489e-b476-2894c26634f9")]
	[DescriptionResource("SOLVETRO.WelraVio.StopEvent.Description", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
	[DisplayNameResource("SOLVETRO.WelraVio.StopEvent.DisplayName", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DomainModelOwner(typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel))]
	public class StopEvent : global::SOLVETRO.WelraVio.Element
	{
		#region Constructors, domain class Id

		/// <summary>
		/// Initializes a new instance of the <see cref="StopEvent"/> class
		/// when it is being rehydrated as part of deserialization, undo/redo, and so on.
		/// The Store is responsible for initializing the data structures.
		/// </summary>
		/// <param name="store">The store will contain the model element.</param>
		/// <param name="propertyAssignments">List of domain properties and their values to be assigned to the model element.</param>
		public StopEvent(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), propertyAssignments)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StopEvent"/> class in the given partition.
		/// </summary>
		/// <param name="partition">The partition in which the model element will be placed.</param>
		/// <param name="propertyAssignments">List of domain properties and their values to be assigned to the model element.</param>
		public StopEvent(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <inheritdoc />
		public static new readonly Guid DomainClassId = new Guid(0xa782a46f, 0xea40, 0x489e, 0xb4, 0x76, 0x28, 0x94, 0xc2, 0x66, 0x34, 0xf9);
		#endregion
	}
}

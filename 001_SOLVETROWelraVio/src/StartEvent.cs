namespace SOLVETRO.WelraVio
{
    using System;
    using System.Collections.Generic;
    using global::Microsoft.VisualStudio.Modeling;
    using global::Microsoft.VisualStudio.Modeling.Design;

	/// <summary>
	/// Represents the domain class StartEvent.
	/// This class inherits the <see cref="global::SOLVETRO.WelraVio.Element"/> domain class.
	/// </summary>
	[CLSCompliant(true)]
	[DomainObjectId("97b453c8-91a2-418d-b615-2b063dc067e4")]
	[DescriptionResource("SOLVETRO.WelraVio.StartEvent.Description", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
	[DisplayNameResource("SOLVETRO.WelraVio.StartEvent.DisplayName", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DomainModelOwner(typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel))]
	public class StartEvent : global::SOLVETRO.WelraVio.Element
	{
		#region Constructors, domain class Id

		/// <summary>
		/// Initializes a new instance of the <see cref="StartEvent"/> class
		/// when it is being rehydrated as part of deserialization, undo/redo, and so on.
		/// The Store is responsible for initializing the data structures.
		/// </summary>
		/// <param name="store">The store will contain the model element.</param>
		/// <param name="propertyAssignments">List of domain properties and their values to be assigned to the model element.</param>
		public StartEvent(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), propertyAssignments)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StartEvent"/> class in the given partition.
		/// </summary>
		/// <param name="partition">The partition in which the model element will be placed.</param>
		/// <param name="propertyAssignments">List of domain properties and their values to be assigned to the model element.</param>
		public StartEvent(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <inheritdoc />
		public static new readonly Guid DomainClassId = new Guid(0x97b453c8, 0x91a2, 0x418d, 0xb6, 0x15, 0x2b, 0x06, 0x3d, 0xc0, 0x67, 0xe4);
		#endregion
	}
}

namespace SOLVETRO.WelraVio
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;

    /// <summary>
    /// There are no designer properties for this domain class.
    /// </summary>
	[CLSCompliant(true)]
    [DomainObjectId("17647702-f966-4ec3-8e8e-2034703153b7")]
	[DescriptionResource("SOLVETRO.WelraVio.Element.Description", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
	[DisplayNameResource("SOLVETRO.WelraVio.Element.DisplayName", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DomainModelOwner(typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel))]
	public abstract class Element : ModelElement
	{
		#region Constructors, domain class Id

		/// <summary>
		/// Initializes a new instance of the <see cref="Element"/> class
		/// when it is being rehydrated as part of deserialization, undo/redo, and so on.
		/// The Store is responsible for initializing the data structures.
		/// </summary>
		/// <param name="partition">The partition in which the model element will be placed.</param>
		/// <param name="propertyAssignments">List of domain properties and their values to be assigned to the model element.</param>
		protected Element(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <summary>
		/// Element domain class Id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x17647702, 0xf966, 0x4ec3, 0x8e, 0x8e, 0x20, 0x34, 0x70, 0x31, 0x53, 0xb7);
		#endregion
		
				#region Association roles
				
		/// <summary>
		/// Gets or sets the target <see cref="global::SOLVETRO.WelraVio.Board"/> to which this instance of class <see cref="global::SOLVETRO.WelraVio.Element"/> is linked,
		/// via an instance of relationship <see cref="global::SOLVETRO.WelraVio.BoardHasElements"/>.
		/// </summary>
		/// <remarks>This property provides more specific access to the inherited <see cref="ModelElement.NavigationElements"/> collection.</remarks>
		public virtual global::SOLVETRO.WelraVio.Board Board
		{
			[DebuggerStepThrough]
			get
			{
				// The result is null when the element is not yet linked to any board, for example
				// while a merge or paste is still in progress.
				return DomainRoleInfo.GetLinkedElement(this, global::SOLVETRO.WelraVio.BoardHasElements.ElementDomainRoleId) as global::SOLVETRO.WelraVio.Board;
			}
			[DebuggerStepThrough]
			set
			{
				// Setting a board replaces the element's existing BoardHasElements link, and
				// setting null removes it, so an element belongs to at most one board at a time.
				DomainRoleInfo.SetLinkedElement(this, global::SOLVETRO.WelraVio.BoardHasElements.ElementDomainRoleId, value);
			}
		}
		/// <summary>
		/// Gets a collection of target <see cref="SOLVETRO.WelraVio.Element">Element</see> ElementReferencesTargetElements
		/// that this instance of <see cref="SOLVETRO.WelraVio.Element">Element</see> is linked to, via an instance of relationship class <see cref="SOLVETRO.WelraVio.ElementReferencesTargetElement">SOLVETRO.WelraVio.ElementReferencesTargetElement</see>.
		/// </summary>
        /// <remarks>This property provides more specific access to the inherited <see cref="ModelElement.NavigationElements"/> collection.</remarks>
        public virtual LinkedElementCollection<global::SOLVETRO.WelraVio.Element> TargetElement
        {
			[DebuggerStepThrough]
            get
            {
				// Elements that this element points to through ElementReferencesTargetElement;
				// this is the source end of the link.
				return GetRoleCollection<LinkedElementCollection<global::SOLVETRO.WelraVio.Element>, SOLVETRO.WelraVio.Element>(global::SOLVETRO.WelraVio.ElementReferencesTargetElement.SourceElementDomainRoleId);
            }
        }
		/// <summary>
		/// Gets a collection of source <see cref="SOLVETRO.WelraVio.Element">Element</see> ElementReferencesTargetElements
		/// that this instance of <see cref="SOLVETRO.WelraVio.Element">Element</see> is also linked from, via an instance of relationship class <see cref="SOLVETRO.WelraVio.ElementReferencesTargetElement">SOLVETRO.WelraVio.ElementReferencesTargetElement</see>.
		/// </summary>
        /// <remarks>This property provides more specific access to the inherited <see cref="ModelElement.NavigationElements"/> collection.</remarks>
        public virtual LinkedElementCollection<global::SOLVETRO.WelraVio.Element> SourceElement
        {
			[DebuggerStepThrough]
            get
            {
				// The reverse direction of the same relationship: elements that point at this one.
				// A link added from either end appears in both collections.
				return GetRoleCollection<LinkedElementCollection<global::SOLVETRO.WelraVio.Element>, SOLVETRO.WelraVio.Element>(global::SOLVETRO.WelraVio.ElementReferencesTargetElement.TargetElementDomainRoleId);
            }
        }
        #endregion
	}
}

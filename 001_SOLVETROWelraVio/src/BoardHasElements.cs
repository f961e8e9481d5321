namespace SOLVETRO.WelraVio
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;

    /// <summary>
    /// DomainRelationship BoardHasElements
    /// Embedding relationship between a Board and the Elements on it.
    /// </summary>
	[CLSCompliant(true)]
	[DomainRelationship(IsEmbedding = true)]
	[DomainObjectId("5b0f7e43-2a6c-4d1e-9c8b-3f4a6d2e1b70")]
	[DescriptionResource("SOLVETRO.WelraVio.BoardHasElements.Description", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
	[DisplayNameResource("SOLVETRO.WelraVio.BoardHasElements.DisplayName", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DomainModelOwner(typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel))]
	public partial class BoardHasElements : ElementLink
	{
		#region Constructors, domain class Id

		/// <summary>
		/// BoardHasElements domain class Id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x5b0f7e43, 0x2a6c, 0x4d1e, 0x9c, 0x8b, 0x3f, 0x4a, 0x6d, 0x2e, 0x1b, 0x70);

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="partition">Partition where new link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments.</param>
		/// <param name="propertyAssignments">List of properties assignments to set on the new link.</param>
		public BoardHasElements(Partition partition, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion

		#region Board domain role code

		/// <summary>
		/// Board domain role Id.
		/// </summary>
		public static readonly Guid BoardDomainRoleId = new Guid(0x2c9d4a61, 0x7e35, 0x4b0f, 0x8a, 0x1d, 0x6e, 0x5c, 0x3b, 0x2f, 0x90, 0x14);

		/// <summary>
		/// DomainRole Board
		/// </summary>
		public virtual Board Board
		{
			[DebuggerStepThrough]
			get
			{
				return (Board)DomainRoleInfo.GetRolePlayer(this, BoardDomainRoleId);
			}
		}
		#endregion

		#region Element domain role code

		/// <summary>
		/// Element domain role Id.
		/// </summary>
		public static readonly Guid ElementDomainRoleId = new Guid(0x8e4b2d7a, 0x1f63, 0x4c95, 0xb0, 0x7e, 0x2d, 0x9a, 0x4c, 0x61, 0x3e, 0x85);

		/// <summary>
		/// DomainRole Element
		/// </summary>
		public virtual Element Element
		{
			[DebuggerStepThrough]
			get
			{
				return (Element)DomainRoleInfo.GetRolePlayer(this, ElementDomainRoleId);
			}
		}
		#endregion

		#region Board link accessor
		/// <summary>
		/// Get the list of BoardHasElements links to a Board.
		/// </summary>
		/// <param name="boardInstance">The Board whose links are wanted.</param>
		public static ReadOnlyCollection<global::SOLVETRO.WelraVio.BoardHasElements> GetLinksToElement(global::SOLVETRO.WelraVio.Board boardInstance)
		{
			return DomainRoleInfo.GetElementLinks<global::SOLVETRO.WelraVio.BoardHasElements>(boardInstance, global::SOLVETRO.WelraVio.BoardHasElements.BoardDomainRoleId);
		}
		#endregion

		#region BoardHasElements instance accessors

		/// <summary>
		/// Get any BoardHasElements links between a given Board and a Element.
		/// </summary>
		/// <param name="source">The Board of the links.</param>
		/// <param name="target">The Element of the links.</param>
		public static ReadOnlyCollection<global::SOLVETRO.WelraVio.BoardHasElements> GetLinks(global::SOLVETRO.WelraVio.Board source, global::SOLVETRO.WelraVio.Element target)
		{
			List<global::SOLVETRO.WelraVio.BoardHasElements> outLinks = new List<global::SOLVETRO.WelraVio.BoardHasElements>();
			foreach (global::SOLVETRO.WelraVio.BoardHasElements link in DomainRoleInfo.GetElementLinks<global::SOLVETRO.WelraVio.BoardHasElements>(source, global::SOLVETRO.WelraVio.BoardHasElements.BoardDomainRoleId))
			{
				if (target.Equals(link.Element))
				{
					outLinks.Add(link);
				}
			}
			return outLinks.AsReadOnly();
		}
		#endregion
	}
}

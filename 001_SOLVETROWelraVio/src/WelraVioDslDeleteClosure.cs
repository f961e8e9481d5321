using System;
using System.Collections.Specialized;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace SOLVETRO.WelraVio
{
    /// <summary>
    /// Walker
    /// </summary>
    [CLSCompliant(true)]
    public class WelraVioDeleteClosureBase : IElementVisitorFilter
    {
        /// <summary>
        /// Maps a domain role Id to true; only the presence of a key matters, the value is never
        /// read.
        /// </summary>
        private HybridDictionary domainRoles;

        /// <summary>
        /// Default constructor, add parent-child relationships to
        /// the DomainRoles collection.
        /// </summary>
        public WelraVioDeleteClosureBase()
        {
            // Only the element role of BoardHasElements is registered, so deleting a board takes
            // its elements along, while other linked role players are not visited by this filter.
            DomainRoles.Add(BoardHasElements.ElementDomainRoleId, true);
        }

        /// <summary>
        /// Implements <see cref="IElementVisitorFilter.ShouldVisitRelationship" />.
        /// Determines which links to traverse in the walker's walk; should the walker traverse this 
        /// relationship and its target at all?
        /// </summary>
        /// <remarks>
        /// Always returns <c>VisitorFilterResult.Yes</c>. Note that even if it returns <c>Yes</c>,
        /// <see cref="ShouldVisitRolePlayer" /> is still called to determine whether the target object
        /// should be visited.
        /// </remarks>
        public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
        {
            return VisitorFilterResult.Yes;
        }

        /// <summary>
        /// Implements <see cref="IElementVisitorFilter.ShouldVisitRolePlayer" />.
        /// Determines whether the element at one end of a relationship should in fact be traversed.
        /// </summary>
        /// <remarks>
        /// This method is the main filter method used in the delete closure. It essentially uses the
        /// settings in the Delete Closure Properties Editor to determine which relationships to traverse
        /// and which model elements to end up visiting.
        /// </remarks>
        public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
        {
            if (targetDomainRole == null)
            {
                throw new ArgumentNullException("targetDomainRole");
            }
            else
            {
                // A role not added in the constructor yields No, so the walker stops at that role
                // player even though ShouldVisitRelationship said Yes for the link.
                return this.DomainRoles.Contains(targetDomainRole.Id) ? VisitorFilterResult.Yes : VisitorFilterResult.No;
            }
        }

        /// <summary>
        /// Created on first use, so the constructor's Add call works without an explicit
        /// initialisation of the field.
        /// </summary>
        private HybridDictionary DomainRoles
        {
            get
            {
                if ((this.domainRoles == null))
                {
                    this.domainRoles = new HybridDictionary();
                }
                return this.domainRoles;
            }
        }
    }

    /// <summary>
    /// DSL extensibility notification stub for IElementVisitorFilter interface. This is
    /// a stub implementation of a CLSCompliant(true) interface which overrides the default
    /// CLSCompliant(false) behavior of domain extension classes.
    /// </summary>
    [CLSCompliant(true)]
    public class WelraVioDeleteClosure : WelraVioDeleteClosureBase, IElementVisitorFilter
    {
    }
}

// Stand-in for the Visual Studio modeling SDK (not available here): closure filters (which links and role players a
// copy or delete takes in) and the walker that asks them.
namespace Microsoft.VisualStudio.Modeling
{
    using System.Collections.Generic;

    public enum ClosureType
    {
        CopyClosure,
        DeleteClosure,
    }

    public enum VisitorFilterResult
    {
        No,
        Yes,
    }

    /// <summary>Decides, during a walk, whether a relationship and a role player are visited.</summary>
    public interface IElementVisitorFilter
    {
        VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship);

        VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer);
    }

    /// <summary>Visits what any of its filters says to visit.</summary>
    public class ChainingElementVisitorFilter : IElementVisitorFilter
    {
        private readonly List<IElementVisitorFilter> filters = new List<IElementVisitorFilter>();

        public void AddFilter(IElementVisitorFilter filter)
        {
            this.filters.Add(filter);
        }

        public VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
        {
            foreach (IElementVisitorFilter filter in this.filters)
            {
                if (filter.ShouldVisitRelationship(walker, sourceElement, sourceRoleInfo, domainRelationshipInfo, targetRelationship) == VisitorFilterResult.Yes)
                    return VisitorFilterResult.Yes;
            }
            return VisitorFilterResult.No;
        }

        public VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
        {
            foreach (IElementVisitorFilter filter in this.filters)
            {
                if (filter.ShouldVisitRolePlayer(walker, sourceElement, elementLink, targetDomainRole, targetRolePlayer) == VisitorFilterResult.Yes)
                    return VisitorFilterResult.Yes;
            }
            return VisitorFilterResult.No;
        }
    }

    /// <summary>Base of a domain model's copy closure.</summary>
    public class CopyClosureFilter : IElementVisitorFilter
    {
        public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
        {
            return VisitorFilterResult.No;
        }

        public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
        {
            return VisitorFilterResult.No;
        }
    }

    /// <summary>The core model's copy closure.</summary>
    public class CoreCopyClosure : CopyClosureFilter
    {
    }

    /// <summary>The core model's delete closure.</summary>
    public class CoreDeleteClosure : IElementVisitorFilter
    {
        public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
        {
            return VisitorFilterResult.No;
        }

        public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
        {
            return VisitorFilterResult.No;
        }
    }

    /// <summary>Walks the elements reachable from a start element as a filter allows.</summary>
    public class ElementWalker
    {
    }
}

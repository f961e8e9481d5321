// Stand-in for the Visual Studio modeling SDK (not available here): closure filters (which links and role players a
// copy or delete takes in) and the walker that asks them.
namespace Microsoft.VisualStudio.Modeling
{
    using System;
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

    /// <summary>Base of a domain model's copy closure: a copied element takes along what it embeds, and nothing else.</summary>
    public class CopyClosureFilter : IElementVisitorFilter
    {
        /// <summary>Yes for an embedding link reached from its parent (source) side.</summary>
        public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
        {
            return domainRelationshipInfo.IsEmbedding && sourceRoleInfo.IsSource ? VisitorFilterResult.Yes : VisitorFilterResult.No;
        }

        /// <summary>Yes for the embedded child (target) of an embedding link.</summary>
        public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
        {
            return targetDomainRole.DomainRelationship.IsEmbedding && !targetDomainRole.IsSource ? VisitorFilterResult.Yes : VisitorFilterResult.No;
        }
    }

    /// <summary>The core model's copy closure.</summary>
    public class CoreCopyClosure : CopyClosureFilter
    {
    }

    /// <summary>The core model's delete closure: a deleted element's links go with it (a link cannot outlive a role player).</summary>
    public class CoreDeleteClosure : IElementVisitorFilter
    {
        public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
        {
            return VisitorFilterResult.Yes;
        }

        public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
        {
            return VisitorFilterResult.No;
        }
    }

    /// <summary>Walks the elements reachable from start elements as the domain models' closure filters allow.</summary>
    public class ElementWalker
    {
        private readonly ChainingElementVisitorFilter filter = new ChainingElementVisitorFilter();
        private readonly ICollection<Guid> rolesToNotPropagate;
        private readonly List<ModelElement> visited = new List<ModelElement>();

        /// <summary>Chains the filter of the given closure type from each domain model of the store (with none, only the start elements are visited).</summary>
        /// <param name="rolesToNotPropagate">Roles whose role players are never visited through a link.</param>
        internal ElementWalker(Store store, ClosureType type, ICollection<ModelElement> rootElements, ICollection<Guid> rolesToNotPropagate)
        {
            foreach (DomainModel domainModel in store.DomainModels)
            {
                IElementVisitorFilter modelFilter = domainModel.GetClosureFilter(type, rootElements);
                if (modelFilter != null) this.filter.AddFilter(modelFilter);
            }
            this.rolesToNotPropagate = rolesToNotPropagate ?? new Guid[0];
        }

        /// <summary>The elements (links included) visited so far, in visiting order.</summary>
        internal IList<ModelElement> Visited { get { return this.visited; } }

        /// <summary>
        /// Visits the element; then each link it plays in that the filter accepts, and the role player at the link's other
        /// end if the filter accepts it too. A start element that is a link is also walked to its role players.
        /// </summary>
        internal void Walk(ModelElement root)
        {
            ElementLink rootLink = root as ElementLink;
            if (!this.Visit(root) || rootLink == null) return;
            foreach (DomainRoleInfo role in rootLink.DomainRelationship.DomainRoles)
                this.VisitRolePlayer(rootLink, rootLink, role);
        }

        private bool Visit(ModelElement element)
        {
            if (this.visited.Contains(element)) return false;
            this.visited.Add(element);
            foreach (ElementLink link in element.Links.ToArray())
            {
                foreach (DomainRoleInfo sourceRole in link.DomainRelationship.DomainRoles)
                {
                    if (link.GetRolePlayer(sourceRole) != element) continue;
                    if (this.filter.ShouldVisitRelationship(this, element, sourceRole, link.DomainRelationship, link) != VisitorFilterResult.Yes) continue;
                    this.Visit(link);
                    this.VisitRolePlayer(element, link, sourceRole.OppositeDomainRole);
                }
            }
            return true;
        }

        private void VisitRolePlayer(ModelElement sourceElement, ElementLink link, DomainRoleInfo targetRole)
        {
            ModelElement target = link.GetRolePlayer(targetRole);
            if (target == null || this.rolesToNotPropagate.Contains(targetRole.Id)) return;
            if (this.filter.ShouldVisitRolePlayer(this, sourceElement, link, targetRole, target) == VisitorFilterResult.Yes)
                this.Visit(target);
        }
    }
}

// Stand-in for the Visual Studio modeling SDK (not available here): the design surface's copy and delete closures.
namespace Microsoft.VisualStudio.Modeling.Diagrams
{
    public class CoreDesignSurfaceCopyClosure : CopyClosureFilter
    {
    }

    /// <summary>The design surface's delete closure: a deleted subject's presentations (shapes, connectors) go with it.</summary>
    public class CoreDesignSurfaceDeleteClosure : IElementVisitorFilter
    {
        public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
        {
            return VisitorFilterResult.No;
        }

        public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
        {
            return targetDomainRole.Id == PresentationViewsSubject.PresentationDomainRoleId ? VisitorFilterResult.Yes : VisitorFilterResult.No;
        }
    }
}

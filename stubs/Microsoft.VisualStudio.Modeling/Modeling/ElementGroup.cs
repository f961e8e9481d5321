// Stand-in for the Visual Studio modeling SDK (not available here): element groups and the prototypes made from them
// (what a toolbox item carries and a drop merges).
namespace Microsoft.VisualStudio.Modeling
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>A set of elements to be copied together.</summary>
    public class ElementGroup
    {
        private readonly List<ModelElement> rootElements = new List<ModelElement>();
        private readonly List<ModelElement> modelElements = new List<ModelElement>();

        public ElementGroup(Partition partition)
        {
            if (partition == null) throw new ArgumentNullException("partition");
            this.Partition = partition;
        }

        public Partition Partition { get; private set; }

        internal IList<ModelElement> RootElements { get { return this.rootElements; } }

        /// <summary>The elements and links the group holds: its roots and what the copy closure takes along from them.</summary>
        public ReadOnlyCollection<ModelElement> ModelElements { get { return this.modelElements.AsReadOnly(); } }

        /// <summary>Adds the element as a root and, with its embedded children, what the domain models' copy closure takes along.</summary>
        public void AddGraph(ModelElement element, bool includeEmbeddedChildren)
        {
            if (element == null) throw new ArgumentNullException("element");
            if (!this.rootElements.Contains(element)) this.rootElements.Add(element);
            IElementVisitorFilter filter = includeEmbeddedChildren ? ElementWalker.GetClosureFilter(element.Store, ClosureType.CopyClosure, this.rootElements) : null;
            ElementWalker walker = new ElementWalker(filter, null);
            walker.Walk(element);
            foreach (ModelElement visited in walker.Visited)
            {
                if (!this.modelElements.Contains(visited)) this.modelElements.Add(visited);
            }
        }

        public ElementGroupPrototype CreatePrototype()
        {
            return new ElementGroupPrototype(this);
        }
    }

    /// <summary>A copy of an element group, detached from the store it was made in.</summary>
    public class ElementGroupPrototype
    {
        private readonly List<ProtoElementBase> rootProtoElements = new List<ProtoElementBase>();

        internal ElementGroupPrototype(ElementGroup group)
        {
            foreach (ModelElement element in group.RootElements)
                this.rootProtoElements.Add(new ProtoElementBase(element.GetDomainClass().Id));
        }

        internal IList<ProtoElementBase> RootProtoElements { get { return this.rootProtoElements; } }
    }

    /// <summary>An element of a prototype.</summary>
    public class ProtoElementBase
    {
        internal ProtoElementBase(Guid domainClassId)
        {
            this.DomainClassId = domainClassId;
        }

        public Guid DomainClassId { get; private set; }
    }
}

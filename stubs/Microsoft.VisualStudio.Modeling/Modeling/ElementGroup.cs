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
        }

        internal IList<ModelElement> RootElements { get { return this.rootElements; } }

        /// <summary>The elements and links the group holds: its roots and what the copy closure takes along from them.</summary>
        public ReadOnlyCollection<ModelElement> ModelElements { get { return this.modelElements.AsReadOnly(); } }

        /// <summary>
        /// Adds the element as a root and what the domain models' copy closure takes along from it (its embedded children
        /// among them; every caller asks for those, so <paramref name="includeEmbeddedChildren"/> is not read).
        /// </summary>
        public void AddGraph(ModelElement element, bool includeEmbeddedChildren)
        {
            if (element == null) throw new ArgumentNullException("element");
            if (!this.rootElements.Contains(element)) this.rootElements.Add(element);
            ElementWalker walker = new ElementWalker(element.Store, ClosureType.CopyClosure, this.rootElements, null);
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

    /// <summary>
    /// A copy of an element group, detached from the store it was made in: each element and link as its class and property
    /// values (a link also with the positions of its role players in the group), and which of them are the roots.
    /// </summary>
    public class ElementGroupPrototype
    {
        private readonly List<ProtoElementBase> protoElements = new List<ProtoElementBase>();
        private readonly List<ProtoElementBase> rootProtoElements = new List<ProtoElementBase>();

        internal ElementGroupPrototype(ElementGroup group)
        {
            IList<ModelElement> elements = group.ModelElements;
            foreach (ModelElement element in elements)
                this.protoElements.Add(new ProtoElementBase(element, elements));
            foreach (ModelElement root in group.RootElements)
                this.rootProtoElements.Add(this.protoElements[elements.IndexOf(root)]);
        }

        public ReadOnlyCollection<ProtoElementBase> RootProtoElements { get { return this.rootProtoElements.AsReadOnly(); } }

        /// <summary>
        /// Creates fresh copies (new ids) of the prototype's elements in the partition, then of the links whose role players
        /// are both in the prototype; gives a group whose roots are the copies of the roots.
        /// </summary>
        internal ElementGroup CreateElements(Partition partition)
        {
            ModelElement[] copies = new ModelElement[this.protoElements.Count];
            for (int i = 0; i < copies.Length; i++)
            {
                if (this.protoElements[i].RolePlayers == null) copies[i] = this.protoElements[i].CreateElement(partition, copies);
            }
            for (int i = 0; i < copies.Length; i++)
            {
                if (this.protoElements[i].RolePlayers != null) copies[i] = this.protoElements[i].CreateElement(partition, copies);
            }
            ElementGroup group = new ElementGroup(partition);
            foreach (ProtoElementBase root in this.rootProtoElements)
            {
                ModelElement copy = copies[this.protoElements.IndexOf(root)];
                if (copy != null) group.RootElements.Add(copy);
            }
            return group;
        }
    }

    /// <summary>An element (or link) of a prototype: its class and property values.</summary>
    public class ProtoElementBase
    {
        private readonly List<PropertyAssignment> propertyValues = new List<PropertyAssignment>();

        internal ProtoElementBase(ModelElement element, IList<ModelElement> groupElements)
        {
            DomainClassInfo domainClass = element.GetDomainClass();
            this.DomainClassId = domainClass.Id;
            for (DomainClassInfo info = domainClass; info != null; info = info.BaseDomainClass)
            {
                foreach (DomainPropertyInfo property in info.LocalDomainProperties)
                    this.propertyValues.Add(new PropertyAssignment(property.Id, property.GetValue(element)));
            }
            ElementLink link = element as ElementLink;
            if (link != null)
            {
                this.RolePlayers = new List<KeyValuePair<Guid, int>>();
                foreach (DomainRoleInfo role in link.DomainRelationship.DomainRoles)
                    this.RolePlayers.Add(new KeyValuePair<Guid, int>(role.Id, groupElements.IndexOf(link.GetRolePlayer(role))));
            }
        }

        public Guid DomainClassId { get; private set; }

        /// <summary>For a link, each role with the position of its role player in the group (-1: not in it); null for an element.</summary>
        internal List<KeyValuePair<Guid, int>> RolePlayers { get; private set; }

        /// <summary>Creates a copy through the class's domain model; a link whose role players were not copied gives null.</summary>
        internal ModelElement CreateElement(Partition partition, ModelElement[] copies)
        {
            DomainClassInfo domainClass = partition.Store.DomainDataDirectory.GetDomainClass(this.DomainClassId);
            DomainModel domainModel = domainClass.DomainModel.DomainModelInstance;
            PropertyAssignment[] values = this.propertyValues.ToArray();
            if (this.RolePlayers == null)
                return domainModel.CreateElement(partition, domainClass.ImplementationClass, values);
            List<RoleAssignment> roles = new List<RoleAssignment>();
            foreach (KeyValuePair<Guid, int> role in this.RolePlayers)
            {
                if (role.Value < 0 || copies[role.Value] == null) return null;
                roles.Add(new RoleAssignment(role.Key, copies[role.Value]));
            }
            return domainModel.CreateElementLink(partition, domainClass.ImplementationClass, roles.ToArray(), values);
        }
    }

    /// <summary>
    /// The designer's drop of a prototype onto an element (a toolbox item onto a board): asks the target whether it accepts
    /// each root, then, in one transaction, creates the prototype's elements in the target's partition and relates each root
    /// to the target.
    /// </summary>
    public static class ElementMerge
    {
        /// <summary>Merges the prototype into the target; false (and nothing created) when the target refuses a root.</summary>
        public static bool Merge(ModelElement targetElement, ElementGroupPrototype prototype)
        {
            if (targetElement == null) throw new ArgumentNullException("targetElement");
            if (prototype == null) throw new ArgumentNullException("prototype");
            foreach (ProtoElementBase root in prototype.RootProtoElements)
            {
                if (!targetElement.CanMerge(root, prototype)) return false;
            }
            using (Transaction transaction = targetElement.Store.TransactionManager.BeginTransaction("Merge"))
            {
                ElementGroup group = prototype.CreateElements(targetElement.Partition);
                foreach (ModelElement root in group.RootElements)
                    targetElement.MergeRelate(root, group);
                transaction.Commit();
            }
            return true;
        }
    }
}

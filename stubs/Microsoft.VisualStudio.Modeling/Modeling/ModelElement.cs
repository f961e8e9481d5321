// Stand-in for the Visual Studio modeling SDK (not available here): model elements, element links (with their
// role players), the assignments they are created with, and the live collections of linked elements.
namespace Microsoft.VisualStudio.Modeling
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>An element of a store. It is added to the store's directory when constructed.</summary>
    public abstract class ModelElement
    {
        private readonly Partition partition;
        private readonly Guid id;
        private readonly DomainClassInfo domainClass;

        /// <summary>The links this element plays a role in (each link once).</summary>
        internal readonly List<ElementLink> Links = new List<ElementLink>();

        /// <summary>True while the constructor assigns the initial property values (they are not notified).</summary>
        internal bool Initializing;

        protected ModelElement(Partition partition, PropertyAssignment[] propertyAssignments)
        {
            if (partition == null) throw new ArgumentNullException("partition");
            this.partition = partition;
            Store store = partition.Store;
            store.CheckInTransaction();
            this.domainClass = store.DomainDataDirectory.GetDomainClass(this.GetType());
            this.id = Guid.NewGuid();
            if (propertyAssignments != null)
            {
                foreach (PropertyAssignment assignment in propertyAssignments)
                {
                    if (assignment.PropertyId == ElementFactory.IdPropertyAssignment)
                        this.id = (Guid)assignment.Value;
                }
            }
            store.ElementDirectory.Add(this);
            store.RecordUndo(this.RemoveFromStore);
            if (propertyAssignments != null)
            {
                this.Initializing = true;
                try
                {
                    foreach (PropertyAssignment assignment in propertyAssignments)
                    {
                        if (assignment.PropertyId != ElementFactory.IdPropertyAssignment)
                            store.DomainDataDirectory.GetDomainProperty(assignment.PropertyId).SetValue(this, assignment.Value);
                    }
                }
                finally
                {
                    this.Initializing = false;
                }
            }
            // A link is announced once its role players are set (by the ElementLink constructor).
            if (!(this is ElementLink))
                store.RuleManager.RaiseElementAdded(this);
        }

        public Partition Partition { get { return this.partition; } }
        public Store Store { get { return this.partition.Store; } }
        public Guid Id { get { return this.id; } }
        public bool IsDeleted { get; private set; }

        public DomainClassInfo GetDomainClass()
        {
            return this.domainClass;
        }

        /// <summary>
        /// Deletes this element and what the domain models' delete closure takes along from it (never the role players
        /// in <paramref name="rolesToNotPropagate"/>), each with the links it plays a role in.
        /// </summary>
        public void Delete(params Guid[] rolesToNotPropagate)
        {
            if (this.IsDeleted) return;
            this.Store.CheckInTransaction();
            ElementWalker walker = new ElementWalker(this.Store, ClosureType.DeleteClosure, new ModelElement[] { this }, rolesToNotPropagate);
            walker.Walk(this);
            foreach (ModelElement element in walker.Visited)
            {
                foreach (ElementLink link in element.Links.ToArray())
                {
                    link.RemoveFromStore();
                }
                element.RemoveFromStore();
            }
        }

        /// <summary>Takes only this element out of the store (a link also leaves its role players), undoably and in place.</summary>
        internal void RemoveFromStore()
        {
            if (this.IsDeleted) return;
            Store store = this.Store;
            ElementLink link = this as ElementLink;
            if (link != null)
            {
                foreach (ModelElement rolePlayer in link.LinkedElements)
                    RecordLinksUndo(rolePlayer);
                link.DetachRolePlayers();
            }
            int index = store.ElementDirectory.Remove(this);
            store.RecordUndo(delegate
            {
                store.ElementDirectory.Insert(index, this);
                this.IsDeleted = false;
            });
            this.IsDeleted = true;
        }

        /// <summary>Records how to put back an element's list of links as it is now.</summary>
        internal static void RecordLinksUndo(ModelElement element)
        {
            if (element == null) return;
            ElementLink[] saved = element.Links.ToArray();
            element.Store.RecordUndo(delegate
            {
                element.Links.Clear();
                element.Links.AddRange(saved);
            });
        }

        /// <summary>The elements linked to this one through the given role that this element plays.</summary>
        protected TCollection GetRoleCollection<TCollection, TElement>(Guid domainRoleId)
            where TElement : ModelElement
        {
            return (TCollection)Activator.CreateInstance(typeof(TCollection), this, domainRoleId);
        }

        /// <summary>Whether a drop of the prototype onto this element is accepted (ElementMerge asks; the base refuses).</summary>
        protected internal virtual bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
        {
            return false;
        }

        protected internal virtual void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
        {
        }

        protected virtual void MergeDisconnect(ModelElement sourceElement)
        {
        }
    }

    /// <summary>An instance of a domain relationship: an element with two role players.</summary>
    public abstract class ElementLink : ModelElement
    {
        private readonly ModelElement[] rolePlayers = new ModelElement[2];

        /// <summary>Role players given only as monikers, by role ordinal, until they are resolved.</summary>
        internal readonly Moniker[] RolePlayerMonikers = new Moniker[2];

        protected ElementLink(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
            if (roleAssignments == null) throw new ArgumentNullException("roleAssignments");
            foreach (RoleAssignment assignment in roleAssignments)
            {
                DomainRoleInfo role = this.DomainRelationship.GetDomainRole(assignment.DomainRoleId);
                this.rolePlayers[role.Ordinal] = assignment.RolePlayer;
                this.RolePlayerMonikers[role.Ordinal] = assignment.RolePlayerMoniker;
            }
            this.AttachRolePlayers();
            this.Store.RuleManager.RaiseElementAdded(this);
        }

        internal DomainRelationshipInfo DomainRelationship
        {
            get { return (DomainRelationshipInfo)this.GetDomainClass(); }
        }

        /// <summary>The role players in role order (source first); a placeholder role gives null.</summary>
        public ReadOnlyCollection<ModelElement> LinkedElements
        {
            get { return new ReadOnlyCollection<ModelElement>((ModelElement[])this.rolePlayers.Clone()); }
        }

        internal ModelElement GetRolePlayer(DomainRoleInfo role)
        {
            return this.rolePlayers[role.Ordinal];
        }

        /// <summary>Replaces one role player, undoably; notifies RolePlayerChangeRules when a player is replaced.</summary>
        internal void SetRolePlayer(DomainRoleInfo role, ModelElement rolePlayer)
        {
            int ordinal = role.Ordinal;
            ModelElement oldRolePlayer = this.rolePlayers[ordinal];
            if (oldRolePlayer == rolePlayer) return;
            RecordLinksUndo(oldRolePlayer);
            RecordLinksUndo(rolePlayer);
            Moniker oldMoniker = this.RolePlayerMonikers[ordinal];
            this.Store.RecordUndo(delegate
            {
                this.rolePlayers[ordinal] = oldRolePlayer;
                this.RolePlayerMonikers[ordinal] = oldMoniker;
            });
            this.rolePlayers[ordinal] = rolePlayer;
            this.RolePlayerMonikers[ordinal] = null;
            if (oldRolePlayer != null && this.rolePlayers[1 - ordinal] != oldRolePlayer)
                oldRolePlayer.Links.Remove(this);
            this.AttachRolePlayers();
            if (oldRolePlayer != null)
                this.Store.RuleManager.RaiseRolePlayerChanged(this, rolePlayer);
        }

        internal void AttachRolePlayers()
        {
            foreach (ModelElement rolePlayer in this.rolePlayers)
            {
                if (rolePlayer != null && !rolePlayer.Links.Contains(this))
                    rolePlayer.Links.Add(this);
            }
        }

        internal void DetachRolePlayers()
        {
            foreach (ModelElement rolePlayer in this.rolePlayers)
            {
                if (rolePlayer != null)
                    rolePlayer.Links.Remove(this);
            }
        }
    }

    /// <summary>An element that extends another model's element.</summary>
    public abstract class ExtensionElement : ModelElement
    {
        protected ExtensionElement(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    /// <summary>A property value given to an element when it is created.</summary>
    public class PropertyAssignment
    {
        public PropertyAssignment(Guid propertyId, object value)
        {
            this.PropertyId = propertyId;
            this.Value = value;
        }

        public Guid PropertyId { get; private set; }
        public object Value { get; private set; }
    }

    /// <summary>A role player (or a moniker naming it, or nothing for a placeholder) given to a link when it is created.</summary>
    public class RoleAssignment
    {
        public RoleAssignment(Guid domainRoleId, ModelElement rolePlayer)
        {
            this.DomainRoleId = domainRoleId;
            this.RolePlayer = rolePlayer;
        }

        public RoleAssignment(Guid domainRoleId, Moniker rolePlayerMoniker)
        {
            this.DomainRoleId = domainRoleId;
            this.RolePlayerMoniker = rolePlayerMoniker;
        }

        private RoleAssignment(Guid domainRoleId)
        {
            this.DomainRoleId = domainRoleId;
        }

        public static RoleAssignment CreatePlaceholderRoleAssignment(Guid domainRoleId)
        {
            return new RoleAssignment(domainRoleId);
        }

        public Guid DomainRoleId { get; private set; }
        public ModelElement RolePlayer { get; private set; }
        public Moniker RolePlayerMoniker { get; private set; }
    }

    /// <summary>
    /// A live view of the elements linked to a source element through the role it plays: it reads the store's links
    /// each time, and Add/Remove create or delete links.
    /// </summary>
    public class LinkedElementCollection<T> : IEnumerable<T>
        where T : ModelElement
    {
        private readonly ModelElement sourceElement;
        private readonly DomainRoleInfo sourceRole;

        public LinkedElementCollection(ModelElement sourceElement, Guid sourceDomainRoleId)
        {
            if (sourceElement == null) throw new ArgumentNullException("sourceElement");
            this.sourceElement = sourceElement;
            this.sourceRole = sourceElement.Store.DomainDataDirectory.GetDomainRole(sourceDomainRoleId);
        }

        private List<T> Items
        {
            get
            {
                List<T> items = new List<T>();
                foreach (ElementLink link in DomainRoleInfo.GetElementLinks<ElementLink>(this.sourceElement, this.sourceRole.Id))
                {
                    T item = link.GetRolePlayer(this.sourceRole.OppositeDomainRole) as T;
                    if (item != null) items.Add(item);
                }
                return items;
            }
        }

        public int Count { get { return this.Items.Count; } }

        public T this[int index] { get { return this.Items[index]; } }

        /// <summary>Links the item to the source element with a new link of the role's relationship.</summary>
        public void Add(T item)
        {
            if (item == null) throw new ArgumentNullException("item");
            this.sourceRole.CreateLink(this.sourceElement, item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return this.Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}

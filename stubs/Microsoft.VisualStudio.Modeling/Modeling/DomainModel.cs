// Stand-in for the Visual Studio modeling SDK (not available here): the domain model base class, the core domain
// model every model depends on, and the attributes that carry the generated metadata.
namespace Microsoft.VisualStudio.Modeling
{
    using System;
    using System.Collections.Generic;

    /// <summary>Base of a generated domain model; the store reads its generated types, properties and roles.</summary>
    public abstract class DomainModel
    {
        protected DomainModel(Store store, Guid domainModelId)
        {
            if (store == null) throw new ArgumentNullException("store");
            this.Id = domainModelId;
        }

        public Guid Id { get; private set; }

        protected virtual Type[] GetGeneratedDomainModelTypes()
        {
            return Type.EmptyTypes;
        }

        protected virtual DomainMemberInfo[] GetGeneratedDomainProperties()
        {
            return new DomainMemberInfo[0];
        }

        protected virtual DomainRolePlayerInfo[] GetGeneratedDomainRoles()
        {
            return new DomainRolePlayerInfo[0];
        }

        internal Type[] DomainModelTypes { get { return this.GetGeneratedDomainModelTypes(); } }
        internal DomainMemberInfo[] DomainProperties { get { return this.GetGeneratedDomainProperties(); } }
        internal DomainRolePlayerInfo[] DomainRoles { get { return this.GetGeneratedDomainRoles(); } }

        public abstract ModelElement CreateElement(Partition partition, Type elementType, PropertyAssignment[] propertyAssignments);

        public abstract ElementLink CreateElementLink(Partition partition, Type elementLinkType, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments);

        public abstract System.Resources.ResourceManager ResourceManager { get; }

        /// <summary>The filter that decides which links and role players a closure of this type takes in; none by default.</summary>
        public virtual IElementVisitorFilter GetClosureFilter(ClosureType type, ICollection<ModelElement> rootElements)
        {
            return null;
        }

        /// <summary>A generated domain property: its class, name, Id and value handler type.</summary>
        public sealed class DomainMemberInfo
        {
            public DomainMemberInfo(Type implementingClass, string propertyName, Guid domainPropertyId, Type propertyHandlerType)
            {
                this.ImplementingClass = implementingClass;
                this.PropertyName = propertyName;
                this.DomainPropertyId = domainPropertyId;
                this.PropertyHandlerType = propertyHandlerType;
            }

            public Type ImplementingClass { get; private set; }
            public string PropertyName { get; private set; }
            public Guid DomainPropertyId { get; private set; }
            public Type PropertyHandlerType { get; private set; }
        }

        /// <summary>A generated domain role: its relationship, the role player property name and the role Id.</summary>
        public sealed class DomainRolePlayerInfo
        {
            public DomainRolePlayerInfo(Type relationshipType, string rolePropertyName, Guid domainRoleId)
            {
                this.RelationshipType = relationshipType;
                this.RolePropertyName = rolePropertyName;
                this.DomainRoleId = domainRoleId;
            }

            public Type RelationshipType { get; private set; }
            public string RolePropertyName { get; private set; }
            public Guid DomainRoleId { get; private set; }
        }
    }

    /// <summary>The core domain model; it defines no classes of its own here.</summary>
    public class CoreDomainModel : DomainModel
    {
        public static readonly Guid DomainModelId = new Guid("6a7e1c1b-2bd0-4a0e-9b5f-0c2f5c7b8d11");

        public CoreDomainModel(Store store)
            : base(store, DomainModelId)
        {
        }

        public override ModelElement CreateElement(Partition partition, Type elementType, PropertyAssignment[] propertyAssignments)
        {
            throw new ArgumentException(elementType.Name + " is not a class of the core domain model.", "elementType");
        }

        public override ElementLink CreateElementLink(Partition partition, Type elementLinkType, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
        {
            throw new ArgumentException(elementLinkType.Name + " is not a relationship of the core domain model.", "elementLinkType");
        }

        public override System.Resources.ResourceManager ResourceManager
        {
            get { return null; }
        }
    }

    /// <summary>Names a domain model that must be loaded before the one it is put on.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class DependsOnDomainModelAttribute : Attribute
    {
        public DependsOnDomainModelAttribute(Type domainModelType)
        {
            this.ExtendedDomainModelType = domainModelType;
        }

        public Type ExtendedDomainModelType { get; private set; }
    }

    /// <summary>The Id of a domain model, class or property.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public sealed class DomainObjectIdAttribute : Attribute
    {
        public DomainObjectIdAttribute(string guid)
        {
            this.Id = new Guid(guid);
        }

        public Guid Id { get; private set; }
    }

    /// <summary>The domain model a class belongs to.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DomainModelOwnerAttribute : Attribute
    {
        public DomainModelOwnerAttribute(Type domainModelType)
        {
        }
    }

    /// <summary>Marks the domain property that is an element's name.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ElementNameAttribute : Attribute
    {
    }

    /// <summary>Marks a class as a domain relationship; IsEmbedding says the source owns the target.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DomainRelationshipAttribute : Attribute
    {
        public bool IsEmbedding { get; set; }
    }
}

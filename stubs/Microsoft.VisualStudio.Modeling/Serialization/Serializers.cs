// Stand-in for the Visual Studio modeling SDK (not available here): the bases of the DSL's class and relationship
// serializers. The DSL's serializers override what they read and write; what they call on the base (base.Reset,
// base.ReadPropertiesFromAttributes, base.ReadElements, base.WritePropertiesAsAttributes, base.WriteElements) is the
// part of the root class ModelElement, which has no serialized properties or children of its own.
namespace Microsoft.VisualStudio.Modeling
{
    using System;
    using System.Xml;

    public abstract class DomainClassXmlSerializer
    {
        /// <summary>Clears cached lookups; the base caches nothing.</summary>
        public virtual void Reset() { }
        public virtual string XmlTagName { get { return string.Empty; } }
        public virtual string MonikerTagName { get { return string.Empty; } }
        public virtual string MonikerAttributeName { get { return string.Empty; } }
        public virtual void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader) { }
        protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader) { }
        protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader) { }
        public virtual ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) { return null; }
        protected virtual ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) { return null; }
        public virtual Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) { return null; }
        protected virtual Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) { return null; }
        public virtual void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer) { }

        /// <summary>Writes an element that is not the root of its file.</summary>
        public void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer) { this.Write(serializationContext, element, writer, null); }
        public virtual void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings) { }
        protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer) { }
        protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer) { }
        public virtual string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element) { return null; }
        public virtual string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element) { return string.Empty; }
    }

    public abstract class DomainRelationshipXmlSerializer : DomainClassXmlSerializer
    {
        public virtual ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) { return null; }
        public virtual Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store) { return null; }
        public virtual string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement) { return null; }
        public virtual bool SerializesId { get { return false; } }
        public virtual bool UsesFullForm { get { return false; } }
    }
}

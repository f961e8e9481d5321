// Stand-in for the Visual Studio modeling SDK (not available here): the XML serialization framework the DSL's
// serializers build on (context, result, serializer directory, serializer bases, monikers, utilities).
namespace Microsoft.VisualStudio.Modeling
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    public class SerializationResult
    {
        public bool Failed { get; set; }
    }

    public class SerializationContext
    {
        public SerializationContext(DomainXmlSerializerDirectory directory, string location, SerializationResult result)
        {
            this.Directory = directory;
            this.Location = location;
            this.Result = result;
        }

        public SerializationResult Result { get; private set; }
        public DomainXmlSerializerDirectory Directory { get; private set; }
        public string Location { get; private set; }
        public bool WriteOptionalPropertiesWithDefaultValue { get; set; }
    }

    public class DomainXmlSerializerDirectory
    {
        private readonly Dictionary<Guid, DomainClassXmlSerializer> serializers = new Dictionary<Guid, DomainClassXmlSerializer>();

        public DomainClassXmlSerializer GetSerializer(Guid domainClassId)
        {
            DomainClassXmlSerializer serializer;
            return this.serializers.TryGetValue(domainClassId, out serializer) ? serializer : null;
        }
    }

    public class RootElementSettings
    {
        public string SchemaTargetNamespace { get; set; }
        public Version Version { get; set; }
    }

    public class MonikerKey
    {
        public MonikerKey(string key, Guid relationshipDomainClassId, Guid targetDomainClassId, Store store)
        {
        }
    }

    public class Moniker
    {
        public Moniker(MonikerKey key, Store store)
        {
        }

        public string Location { get; set; }
        public int Line { get; set; }
        public int Column { get; set; }
    }

    public interface IMonikerResolver
    {
    }

    public class SimpleMonikerResolver : IMonikerResolver
    {
        public void ProcessAddedElement(ModelElement element)
        {
        }

        public void Reset()
        {
        }

        public static bool IsFullyQualified(string monikerString)
        {
            return false;
        }
    }

    public class AmbiguousMonikerException : Exception
    {
        public string Moniker { get; private set; }
        public ModelElement Element { get; private set; }
    }

    public static class SerializationUtilities
    {
        public static void Skip(XmlReader reader)
        {
        }

        public static void SkipToFirstChild(XmlReader reader)
        {
        }

        public static bool TryGetValue<T>(SerializationContext serializationContext, string value, out T result)
        {
            result = default(T);
            return false;
        }

        public static void WriteDomainModelNamespaces(DomainXmlSerializerDirectory directory, XmlWriter writer, string targetNamespace)
        {
        }

        public static string GetElementName(ModelElement element)
        {
            return null;
        }
    }

    public abstract class DomainClassXmlSerializer
    {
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

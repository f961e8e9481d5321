// Stand-in for the Visual Studio modeling SDK (not available here): the XML serialization framework the DSL's
// serializers build on: the context they read and write in, its result (failed or not, with the messages reported),
// the directory of serializers keyed by domain class, and the utilities they call.
namespace Microsoft.VisualStudio.Modeling
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Xml;

    /// <summary>How serious a serialization message is.</summary>
    public enum SerializationMessageKind
    {
        Warning,
        Error,
    }

    /// <summary>A message reported while a model is read or written, with the place in the file it refers to.</summary>
    public class SerializationMessage
    {
        public SerializationMessage(SerializationMessageKind kind, string code, string message, string location, int line, int column)
        {
            this.Kind = kind;
            this.Code = code;
            this.Message = message;
            this.Location = location;
            this.Line = line;
            this.Column = column;
        }

        public SerializationMessageKind Kind { get; private set; }

        /// <summary>The name of the message, e.g. "UnexpectedXmlElement".</summary>
        public string Code { get; private set; }

        public string Message { get; private set; }
        public string Location { get; private set; }
        public int Line { get; private set; }
        public int Column { get; private set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}({1},{2}): {3} {4}: {5}", this.Location, this.Line, this.Column, this.Kind.ToString().ToLowerInvariant(), this.Code, this.Message);
        }
    }

    /// <summary>The outcome of a read or write: the messages reported, and whether it failed.</summary>
    public class SerializationResult : IEnumerable<SerializationMessage>
    {
        private readonly List<SerializationMessage> messages = new List<SerializationMessage>();

        /// <summary>Set by a message that stops the read or write; the serializers then do no more.</summary>
        public bool Failed { get; set; }

        public void AddMessage(SerializationMessage message)
        {
            if (message == null) throw new ArgumentNullException("message");
            this.messages.Add(message);
        }

        public IEnumerator<SerializationMessage> GetEnumerator()
        {
            return this.messages.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>What a read or write works with: the serializer directory, the file and the result to report into.</summary>
    public class SerializationContext
    {
        public SerializationContext(DomainXmlSerializerDirectory directory, string location, SerializationResult result)
        {
            if (directory == null) throw new ArgumentNullException("directory");
            if (result == null) throw new ArgumentNullException("result");
            this.Directory = directory;
            this.Location = location;
            this.Result = result;
        }

        public SerializationResult Result { get; private set; }
        public DomainXmlSerializerDirectory Directory { get; private set; }
        public string Location { get; private set; }
        public bool WriteOptionalPropertiesWithDefaultValue { get; set; }
    }

    /// <summary>The serializers of the loaded domain classes, keyed by domain class Id.</summary>
    public class DomainXmlSerializerDirectory
    {
        private readonly Dictionary<Guid, DomainClassXmlSerializer> serializers = new Dictionary<Guid, DomainClassXmlSerializer>();

        public void AddSerializer(Guid domainClassId, DomainClassXmlSerializer serializer)
        {
            if (serializer == null) throw new ArgumentNullException("serializer");
            this.serializers.Add(domainClassId, serializer);
        }

        /// <summary>The serializer of the class, or null when none is registered.</summary>
        public DomainClassXmlSerializer GetSerializer(Guid domainClassId)
        {
            DomainClassXmlSerializer serializer;
            return this.serializers.TryGetValue(domainClassId, out serializer) ? serializer : null;
        }
    }

    /// <summary>What only the root element of a file carries: its schema namespace and version.</summary>
    public class RootElementSettings
    {
        public string SchemaTargetNamespace { get; set; }
        public Version Version { get; set; }
    }

    public static class SerializationUtilities
    {
        /// <summary>
        /// Moves past the current node: a start tag with all its content, or an end tag. The reader then stands on the
        /// next start or end tag (text, comments and white space between them are passed over).
        /// </summary>
        public static void Skip(XmlReader reader)
        {
            if (reader == null) throw new ArgumentNullException("reader");
            if (reader.EOF) return;
            if (reader.NodeType == XmlNodeType.Element)
                reader.Skip();
            else
                reader.Read();
            MoveToTag(reader);
        }

        /// <summary>Moves from a start tag to its first child element, or to its end tag when it has none.</summary>
        public static void SkipToFirstChild(XmlReader reader)
        {
            if (reader == null) throw new ArgumentNullException("reader");
            reader.Read();
            MoveToTag(reader);
        }

        private static void MoveToTag(XmlReader reader)
        {
            while (!reader.EOF && reader.NodeType != XmlNodeType.Element && reader.NodeType != XmlNodeType.EndElement)
                reader.Read();
        }

        /// <summary>Converts an attribute's text to the property's type; false when it cannot be converted.</summary>
        public static bool TryGetValue<T>(SerializationContext serializationContext, string value, out T result)
        {
            result = default(T);
            if (value == null) return false;
            try
            {
                result = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value);
                return true;
            }
            catch (Exception)
            {
                // Type converters report a bad text with various exception types (some wrap a FormatException in a plain Exception).
                return false;
            }
        }

        /// <summary>Writes the XML namespace declarations of the domain models. The WelraVio model names no XML namespace, so there is none to write.</summary>
        public static void WriteDomainModelNamespaces(DomainXmlSerializerDirectory directory, XmlWriter writer, string targetNamespace)
        {
        }

        /// <summary>A name that tells the element to a user: its name property, or its class and Id.</summary>
        public static string GetElementName(ModelElement element)
        {
            if (element == null) throw new ArgumentNullException("element");
            DomainPropertyInfo nameProperty = element.GetDomainClass().NameDomainProperty;
            string name = nameProperty != null ? nameProperty.GetValue(element) as string : null;
            return string.IsNullOrEmpty(name) ? element.GetDomainClass().Name + " " + element.Id.ToString("D", CultureInfo.InvariantCulture) : name;
        }

        /// <summary>
        /// Ends a load: every link role given only as a moniker is resolved, through the resolver of the target class's
        /// domain model, to the element it names. A moniker that names nothing is reported; such a link, and a link read
        /// without a role player at all (reported as dangling when it was read), is deleted.
        /// </summary>
        public static void ResolveMonikers(SerializationContext serializationContext, Store store, IDictionary<Guid, IMonikerResolver> resolvers)
        {
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            if (store == null) throw new ArgumentNullException("store");
            if (resolvers == null) throw new ArgumentNullException("resolvers");
            IMonikerResolver resolver;
            foreach (ModelElement element in store.ElementDirectory.AllElements)
            {
                if (resolvers.TryGetValue(element.GetDomainClass().DomainModel.Id, out resolver) && resolver is SimpleMonikerResolver)
                    ((SimpleMonikerResolver)resolver).ProcessAddedElement(element);
            }
            foreach (ModelElement element in store.ElementDirectory.AllElements)
            {
                ElementLink link = element as ElementLink;
                if (link == null) continue;
                foreach (DomainRoleInfo role in link.DomainRelationship.DomainRoles)
                {
                    if (link.GetRolePlayer(role) != null) continue;
                    Moniker moniker = link.RolePlayerMonikers[role.Ordinal];
                    ModelElement rolePlayer = null;
                    if (moniker != null)
                    {
                        DomainClassInfo targetClass = store.DomainDataDirectory.GetDomainClass(moniker.MonikerKey.DomainClassId);
                        if (resolvers.TryGetValue(targetClass.DomainModel.Id, out resolver) && resolver != null)
                            rolePlayer = resolver.ResolveMoniker(moniker);
                        if (rolePlayer == null)
                        {
                            serializationContext.Result.AddMessage(new SerializationMessage(SerializationMessageKind.Error, "UnresolvedMoniker",
                                string.Format(CultureInfo.CurrentCulture, "The reference '{0}' names no {1} in the store; the {2} link is dropped.", moniker.MonikerKey.Key, targetClass.Name, link.GetDomainClass().Name),
                                moniker.Location, moniker.Line, moniker.Column));
                        }
                    }
                    if (rolePlayer == null)
                    {
                        link.Delete();
                        break;
                    }
                    link.SetRolePlayer(role, rolePlayer);
                }
            }
        }
    }
}

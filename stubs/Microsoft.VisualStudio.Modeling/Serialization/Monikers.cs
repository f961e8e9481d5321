// Stand-in for the Visual Studio modeling SDK (not available here): monikers, the names by which a file refers to an
// element (a flow's target), and the resolver that finds the element a moniker names.
namespace Microsoft.VisualStudio.Modeling
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>What a moniker names: a qualified name, for a role of a relationship, played by a class (or a class derived from it).</summary>
    public class MonikerKey
    {
        public MonikerKey(string key, Guid relationshipDomainClassId, Guid targetDomainClassId, Store store)
        {
            if (key == null) throw new ArgumentNullException("key");
            this.Key = key;
            this.DomainClassId = targetDomainClassId;
        }

        public string Key { get; private set; }
        public Guid DomainClassId { get; private set; }
    }

    /// <summary>A reference read from a file, with the place it was read from; it is resolved once loading ends.</summary>
    public class Moniker
    {
        public Moniker(MonikerKey key, Store store)
        {
            if (key == null) throw new ArgumentNullException("key");
            this.MonikerKey = key;
        }

        public MonikerKey MonikerKey { get; private set; }
        public string Location { get; set; }
        public int Line { get; set; }
        public int Column { get; set; }
    }

    /// <summary>Finds the element a moniker names.</summary>
    public interface IMonikerResolver
    {
        /// <summary>The element the moniker names, or null.</summary>
        ModelElement ResolveMoniker(Moniker moniker);
    }

    /// <summary>Resolves monikers by the qualified names that the elements' serializers give them.</summary>
    public class SimpleMonikerResolver : IMonikerResolver
    {
        private readonly DomainXmlSerializerDirectory directory;
        private readonly Dictionary<string, ModelElement> elements = new Dictionary<string, ModelElement>(StringComparer.Ordinal);

        public SimpleMonikerResolver(DomainXmlSerializerDirectory directory)
        {
            if (directory == null) throw new ArgumentNullException("directory");
            this.directory = directory;
        }

        /// <summary>
        /// Records the element under its moniker, the qualified name its serializer calculates (an element without a
        /// serializer or a name is not recorded). Throws AmbiguousMonikerException when another element has that moniker.
        /// </summary>
        public void ProcessAddedElement(ModelElement element)
        {
            if (element == null) throw new ArgumentNullException("element");
            DomainClassXmlSerializer serializer = this.directory.GetSerializer(element.GetDomainClass().Id);
            if (serializer == null) return;
            string moniker = serializer.CalculateQualifiedName(this.directory, element);
            if (string.IsNullOrEmpty(moniker)) return;
            ModelElement recorded;
            if (this.elements.TryGetValue(moniker, out recorded) && recorded != element)
                throw new AmbiguousMonikerException(moniker, recorded);
            this.elements[moniker] = element;
        }

        /// <summary>Forgets the elements recorded so far.</summary>
        public void Reset()
        {
            this.elements.Clear();
        }

        /// <summary>The recorded element with the moniker's name, if it is of the class the moniker asks for.</summary>
        public ModelElement ResolveMoniker(Moniker moniker)
        {
            if (moniker == null) throw new ArgumentNullException("moniker");
            ModelElement element;
            if (this.elements.TryGetValue(moniker.MonikerKey.Key, out element) && element.GetDomainClass().IsDerivedFrom(moniker.MonikerKey.DomainClassId))
                return element;
            return null;
        }

        /// <summary>True when the moniker already holds a qualifier ("qualifier/name").</summary>
        public static bool IsFullyQualified(string monikerString)
        {
            if (monikerString == null) throw new ArgumentNullException("monikerString");
            return monikerString.IndexOf('/') >= 0;
        }
    }

    /// <summary>Two elements have the same moniker.</summary>
    public class AmbiguousMonikerException : Exception
    {
        public AmbiguousMonikerException(string moniker, ModelElement element)
            : base(string.Format(CultureInfo.CurrentCulture, "The moniker '{0}' is already used by another element.", moniker))
        {
            this.Moniker = moniker;
            this.Element = element;
        }

        public string Moniker { get; private set; }

        /// <summary>The element recorded first under the moniker.</summary>
        public ModelElement Element { get; private set; }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;
using System.Diagnostics;
using System.Xml;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Design;
using System.Drawing.Design;
using System.Collections.ObjectModel;

namespace SOLVETRO.WelraVio
{
    /// <summary>
    /// Serializer for DomainClass Element.
    /// </summary>
    public class ElementSerializer : Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer
    {
        /// <summary>
        /// Filled lazily by TryCreateInstance on first use and cleared by Reset, so a reset
        /// serializer rebuilds it against the current domain data directory.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses; // Table of DomainClassInfo instances for derived classes (descendants only), indexed by XmlTagName.
        /// <summary>
        /// Filled lazily by TryCreateMonikerInstance and cleared by Reset; kept apart from
        /// derivedClasses because a class may use different tag names for its full form and its
        /// moniker form.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers; // Table of DomainClassInfo instances for derived classes (descendants only), indexed by MonikerTagName.

        /// <summary>
        /// Constructor.
        /// </summary>
        public ElementSerializer()
        {
        }

        /// <summary>
        /// Resets the serializer to its initial state.
        /// </summary>
        public override void Reset()
        {
            // Clearing both tables here means they are rebuilt on the next read, so classes added
            // to the directory since the last build are picked up.
            base.Reset();
            derivedClasses = null;
            derivedClassMonikers = null;
        }

        /// <summary>
        /// XML tag name of this class. Empty, so the class is not written as an element of its own.
        /// </summary>
        public override string XmlTagName
        {
            [DebuggerStepThrough]
            get { return string.Empty; }
        }

        /// <summary>
        /// XML tag name of the moniker of this class. Empty, so no moniker element is written.
        /// </summary>
        public override string MonikerTagName
        {
            [DebuggerStepThrough]
            get { return string.Empty; }
        }

        /// <summary>
        /// Name of the attribute that holds the moniker value. Empty for this class.
        /// </summary>
        public override string MonikerAttributeName
        {
            [DebuggerStepThrough]
            get { return string.Empty; }
        }

        #region Reading

        /// <summary>
        /// Reads an instance of ModelElement from the specified XmlReader.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">Existing instance of ModelElement to read into.</param>
        /// <param name="reader">XML input source.</param>
        public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            // Element is only ever read through a derived class; TryCreateInstance hands the
            // reader to the serializer of the concrete class found by tag name.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads DomainXmlSerialized properties as attributes into a ModelElement instance from the specified XmlReader.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">Existing instance of ModelElement to read into.</param>
        /// <param name="reader">XML input source.</param>
        protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);
        }

        /// <summary>
        /// Reads child elements into an instance of DomainObject from the specified XmlReader.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">Existing instance of ModelElement to read into.</param>
        /// <param name="reader">XML input source.</param>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            // Base attributes and elements are read first so the reader is left on the first child
            // element that belongs to Element itself.
            base.ReadElements(serializationContext, element, reader);

            Element actual = element as Element;
            Debug.Assert(actual != null, "Expecting an instance of Element!");

            // Child reading only starts while no error has been reported and the reader sits on an
            // element start; at end of input or on a text or end node there is nothing to read.
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                ReadChildElements(serializationContext, actual, reader);
        }

        #region Read child model elements

        // Serialization schema:
        //    targetElement -> ElementReferencesTargetElement

        /// <summary>
        /// Reads child elements into an instance of Element from the specified XmlReader.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">Existing instance of ModelElement to read into.</param>
        /// <param name="reader">XML input source.</param>
        private static void ReadChildElements(SerializationContext serializationContext, Element element, XmlReader reader)
        {
            // Read child elements of a specific DomainRelationship or Element class.
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                // The tag match uses the current culture, so it has to stay in step with the
                // literal that WriteChildElements writes.
                if (string.Compare(reader.LocalName, "targetElement", StringComparison.CurrentCulture) == 0)
                {
                    // Read all children of this element.
                    if (reader.IsEmptyElement)
                        // No child elements to deserialize.
                        SerializationUtilities.Skip(reader);
                    else
                    {
                        // Skip over this element.
                        SerializationUtilities.SkipToFirstChild(reader);
                        // The reader is now on the first link inside targetElement; the loop below
                        // stops at the closing tag, and the Skip that follows moves past it.
                        ReadElementReferencesTargetElementInstances(serializationContext, element, reader);
                        SerializationUtilities.Skip(reader);
                    }
                }
            }
        }

        /// <summary>
        /// Reads an instance of ElementReferencesTargetElement, which is either a full relationship or a
        /// Moniker, from the supplied XmlReader. This is called from ReadChildElements.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">Existing instance of Element to read into.</param>
        /// <param name="reader">XML input source.</param>
        private static void ReadElementReferencesTargetElementInstances(SerializationContext serializationContext, Element element, XmlReader reader)
        {
            // Read all instances of ElementReferencesTargetElement.
            while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                // Create a new instance of ElementReferencesTargetElement and set the Source property to element.
                DomainClassXmlSerializer linkSerializer = serializationContext.Directory.GetSerializer(ElementReferencesTargetElement.DomainClassId);
                // If no serializer is registered for the link class, linkSerializer is null and the
                // next line throws NullReferenceException in a release build.
                Debug.Assert(linkSerializer != null, "Cannot find serializer for ElementReferencesTargetElement!");

                // A non-null result means the XML holds the link in full form under a tag known to
                // the link serializer; null means the node has to be tried as a moniker.
                ElementReferencesTargetElement newTargetElementReference = linkSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as ElementReferencesTargetElement;
                if (newTargetElementReference != null)
                {
                    // Full form so read the serialized instance.
                    DomainRoleInfo.SetRolePlayer(newTargetElementReference, ElementReferencesTargetElement.SourceElementDomainRoleId, element);
                    // The serializer is looked up from the class of the new link, not
                    // ElementReferencesTargetElement, so a derived link class is read by its own
                    // serializer.
                    DomainClassXmlSerializer newLinkSerializer = serializationContext.Directory.GetSerializer(newTargetElementReference.GetDomainClass().Id);
                    Debug.Assert(newLinkSerializer != null, "Cannot find serializer for " + newTargetElementReference.GetDomainClass().Name + "!");
                    // Read consumes the whole link node, which moves the loop on to the next
                    // sibling.
                    newLinkSerializer.Read(serializationContext, newTargetElementReference, reader);
                }
                else
                {
                    // Moniker form so create an instance of the moniker type.
                    DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(Element.DomainClassId);
                    Debug.Assert(serializer != null, "Cannot find serializer for Element!");

                    // The moniker is built by the Element serializer because the target role
                    // player is an Element; the relationship id is passed so the moniker is bound
                    // to this link type.
                    Moniker moniker = serializer.TryCreateMonikerInstance(serializationContext, reader, element, ElementReferencesTargetElement.DomainClassId, element.Partition);

                    if (moniker != null)
                    {
                        // A bare moniker where a full link was expected is reported but still
                        // accepted, so old or hand-written files load instead of losing the link.
                        WelraVioSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(ElementReferencesTargetElement));

                        // Create the relationship instance of the appropriate type.
                        new ElementReferencesTargetElement(element.Partition, new RoleAssignment[] {
                            new RoleAssignment(ElementReferencesTargetElement.SourceElementDomainRoleId, element),
                            new RoleAssignment(ElementReferencesTargetElement.TargetElementDomainRoleId, moniker)});

                        // Do not try to read Monikers.
                        SerializationUtilities.Skip(reader);
                    }
                    else
                    {
                        // Either the monikerAttribute wasn't set, or the moniker type was not recognized.
                        SerializationUtilities.Skip(reader);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Read a derived instance of the class from the XmlReader.  Returns null if this element is not also a suitable root for the data being serialized.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="reader">XmlReader to read from.</param>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <returns>Newly created instance of type derived from Element class.  May be null.</returns>
        public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
        {
            // Each argument is checked twice: the assert stops at once under a debugger, and the
            // exception still guards release builds where asserts are compiled out.
            Debug.Assert(serializationContext != null);
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            Debug.Assert(reader != null);
            if (reader == null)
                throw new ArgumentNullException("reader");
            Debug.Assert(partition != null);
            if (partition == null)
                throw new ArgumentNullException("partition");

            ModelElement element = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                // Find the serializer for the top-level schema element.
                string xmlTagName = reader.LocalName;

                // Construct lookup table of DomainClassInfo instances for descendant classes if necessary.
                if (derivedClasses == null)
                {
                    // Built here rather than in the constructor because the domain data directory
                    // is only known once a partition is supplied.
                    this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                }
                Debug.Assert(derivedClasses != null);

                DomainClassInfo classInfo;
                // An unknown tag gives null, which callers such as
                // ReadElementReferencesTargetElementInstances treat as "not this form" rather than
                // as an error.
                if (derivedClasses.TryGetValue(xmlTagName, out classInfo) && classInfo != null)
                {
                    ElementSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id) as ElementSerializer;
                    Debug.Assert(serializer != null, "Cannot find serializer for " + classInfo.Name + "!");
                    // CreateInstance on the base Element throws NotSupportedException, so the
                    // table must hold only concrete classes whose serializers override it.
                    element = serializer.CreateInstance(serializationContext, reader, partition);
                }
            }
            return element;
        }

        /// <summary>
        /// Try to create an instance of the class from the XmlReader.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="reader">XmlReader to read from. The reader must be positioned at the Element node corresponding
        /// to this instance.</param>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <returns>Newly created instance of Element corresponding to Element element.</returns>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
        {
            // Reached only if a concrete class's serializer fails to override it;
            // TryCreateInstance always dispatches to the serializer of the concrete class.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Construct lookup table of DomainClassInfo instances for each of the descendant concrete classes,
        /// including the base class.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="domainDataDirectory">DomainDataDirectory.</param>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
        {
            // The table is built once per Reset; a second build would hit duplicate keys in Add.
            Debug.Assert(this.derivedClasses == null);
            // Keys compare under the current culture, the same as the tag check in
            // ReadChildElements.
            this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo classInfo = domainDataDirectory.GetDomainClass(Element.DomainClassId);
            Debug.Assert(classInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
            // AllDescendants leaves out Element itself, which is right here because its own
            // XmlTagName is empty.
            ReadOnlyCollection<DomainClassInfo> allDerivedClasses = classInfo.AllDescendants;
            if (allDerivedClasses != null)
            {
                foreach (DomainClassInfo childInfo in allDerivedClasses)
                {
                    Type childImplType = childInfo.ImplementationClass;
                    // Abstract classes cannot be created, so they are left out of the table and
                    // their tags go back as null.
                    if (!childImplType.IsAbstract)
                    {
                        DomainClassXmlSerializer xmlSerializer = serializationContext.Directory.GetSerializer(childInfo.Id);
                        // Null if class is abstract.
                        if (xmlSerializer != null)
                        {
                            string xmlTagName = xmlSerializer.XmlTagName;
                            // Null if IsTypeUsedInXml == false.
                            if (!string.IsNullOrEmpty(xmlTagName))
                            {
                                // Two concrete descendants with the same XML tag would make the
                                // lookup ambiguous; in a release build Add then throws
                                // ArgumentException.
                                Debug.Assert(!derivedClasses.ContainsKey(xmlTagName));
                                derivedClasses.Add(xmlTagName, childInfo);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read a derived instance moniker from the XmlReader.  Returns null if this element is not also a suitable moniker for the data being serialized.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="reader">XmlReader to read from.</param>
        /// <param name="sourceRolePlayer">The actual source. This may not always be the same as the source of the embeddingRelDomainClassId to the extent that the
        /// parentOfRelDomainClassId might overridden. For example, will be source.Parent for derived relationships using parent-child serialization.</param>
        /// <param name="relDomainClassId">Id of the relationship the instance moniker will participate in.</param>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <returns>Newly created instance of type derived from Element class.  May be null.</returns>
        public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            Debug.Assert(serializationContext != null);
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            Debug.Assert(reader != null);
            if (reader == null)
                throw new ArgumentNullException("reader");
            Debug.Assert(sourceRolePlayer != null);
            if (sourceRolePlayer == null)
                throw new ArgumentNullException("sourceRolePlayer");
            Debug.Assert(partition != null);
            if (partition == null)
                throw new ArgumentNullException("partition");

            Moniker moniker = null;

            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                // Find the Moniker serializer for the top-level schema element.
                string xmlTagName = reader.LocalName;

                // Construct lookup table of DomainClassInfo instances for descendant classes if necessary.
                if (derivedClassMonikers == null)
                {
                    // Like derivedClasses, this is built on the first moniker lookup once a
                    // partition, and with it the directory, is available.
                    this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                }
                Debug.Assert(derivedClassMonikers != null);

                DomainClassInfo classInfo;
                // Only the tag decides the moniker class here; whether the moniker attribute is
                // present and valid is checked in CreateMonikerInstance.
                if (derivedClassMonikers.TryGetValue(xmlTagName, out classInfo) && classInfo != null)
                {
                    ElementSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id) as ElementSerializer;
                    Debug.Assert(serializer != null, "Cannot find serializer for " + classInfo.Name + "!");
                    // The chosen serializer may be Element's own, and MonikerAttributeName then
                    // comes from that class, which is empty for Element.
                    moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
            }
            return moniker;
        }


        /// <summary>
        /// Try to create an instance of the moniker from the XmlReader.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="reader">XmlReader to read from. The reader must be positioned at the model element
        /// node corresponding to this class or derived element.</param>
        /// <param name="sourceRolePlayer">The actual source. This may not always be the same as the source of the embeddingRelDomainClassId to the extent that the
        /// parentOfRelDomainClassId might overridden. For example, will be source.Parent for derived relationships using parent-child serialization.</param>
        /// <param name="relDomainClassId">Id of the relationship the instance moniker will participate in.</param>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <returns>Newly created instance of Moniker corresponding to element.</returns>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            // Is the monikerAttribute property set?
            string monikerValue = WelraVioSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
            // Both a missing attribute and an empty value are reported as a missing moniker, and
            // null tells the caller to skip the node.
            if (String.IsNullOrEmpty(monikerValue))
            {
                // Report the missing moniker.
                WelraVioSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
                return null;
            }

            try
            {
                // Parsing through Guid and writing back in "D" form (e.g. 32 hex digits in
                // 8-4-4-4-12 groups with hyphens) makes braced or upper-case ids match the key
                // from CalculateQualifiedName.
                string key = new Guid(monikerValue).ToString("D", CultureInfo.CurrentCulture);
                // The key joins the id with the relationship and the target class, so the same id
                // in a different link type resolves on its own.
                Moniker moniker = new Moniker(new MonikerKey(key, relDomainClassId, Element.DomainClassId, partition.Store), partition.Store);

                // Set the path to the serialized file.
                moniker.Location = serializationContext.Location;
                // Not every XmlReader tracks positions; without IXmlLineInfo, Line and Column keep
                // their defaults.
                IXmlLineInfo info = reader as IXmlLineInfo;
                if (info != null)
                {
                    moniker.Line = info.LineNumber;
                    moniker.Column = info.LinePosition;
                }
                return moniker;
            }
            catch (FormatException)
            {
                // A value that is not a GUID is reported as an invalid property value and the
                // moniker is dropped, instead of stopping the whole load.
                WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerValue);
                return null;
            }
            catch (OverflowException)
            {
                // Handled the same as FormatException so any bad GUID string gets the same report.
                WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerValue);
                return null;
            }
        }

        /// <summary>
        /// Construct lookup table of DomainClassInfo instances for each of the descendant concrete classes,
        /// including the base class.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="domainDataDirectory">DomainDataDirectory.</param>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
        {
            // Built once per Reset, the same as the element table.
            Debug.Assert(this.derivedClassMonikers == null);
            this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo classInfo = domainDataDirectory.GetDomainClass(Element.DomainClassId);
            Debug.Assert(classInfo != null, "Cannot find DomainClassInfo for ModelRoot!");
            ReadOnlyCollection<DomainClassInfo> allDerivedClasses = classInfo.AllDescendants;
            if (allDerivedClasses != null)
            {
                foreach (DomainClassInfo childInfo in allDerivedClasses)
                {
                    // Unlike the element table, abstract classes are not filtered by type here;
                    // they are kept out only when their serializer is null or their moniker tag is
                    // empty.
                    DomainClassXmlSerializer xmlSerializer = serializationContext.Directory.GetSerializer(childInfo.Id);
                    // Null if class is abstract.
                    if (xmlSerializer != null)
                    {
                        string monikerTagName = xmlSerializer.MonikerTagName;
                        // Null if IsTypeUsedInXml == false.
                        if (!string.IsNullOrEmpty(monikerTagName))
                        {
                            // Duplicate moniker tags among descendants would make the lookup
                            // ambiguous; in a release build Add throws.
                            Debug.Assert(!derivedClassMonikers.ContainsKey(monikerTagName));
                            derivedClassMonikers.Add(monikerTagName, childInfo);
                        }
                    }
                }
            }
        }


        #endregion // Reading

        #region Writing

        /// <summary>
        /// Writes an instance of ModelElement out to the specified XmlWriter.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">Instance of ModelElement to write out.</param>
        /// <param name="writer">Output stream.</param>
        /// <param name="sourceRolePlayer">The actual source. May be different from the actual parent.</param>
        /// <param name="relSerializer">DomainRelationship serializer that is writing out this element.</param>
        public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
        {
            // Element has no moniker tag or attribute, so a request to write one is reported as an
            // error and nothing is written.
            WelraVioSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "Element");
        }

        /// <summary>
        /// Write an instance of the class out to the XmlWriter.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">Element to write out.</param>
        /// <param name="writer">XmlWriter to write to.</param>
        /// <param name="rootElementSettings">Root element settings.</param>
        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            // Writing is done by the concrete class's serializer; the base Element is never
            // written on its own.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes DomainXmlSerialized properties as attributes into a ModelElement instance to the specified XmlWriter.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">Instance of ModelElement to write out.</param>
        /// <param name="writer">Output stream.</param>
        protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            base.WritePropertiesAsAttributes(serializationContext, element, writer);
        }

        /// <summary>
        /// Writes child elements of a ModelElement instance to the specified XmlWriter.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">Instance of ModelElement to write out.</param>
        /// <param name="writer">Output stream.</param>
        protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            // Base properties and elements are written first, matching the read order in
            // ReadElements, so a file written here can be read back.
            base.WriteElements(serializationContext, element, writer);

            Element actual = element as Element;
            Debug.Assert(actual != null, "Expecting an instance of Element!");

            // Once an earlier write has failed, no more is written, so the output is not made
            // longer after the error.
            if (!serializationContext.Result.Failed)
                WriteChildElements(serializationContext, actual, writer);
        }

        #region Write child model elements

        // Serialization schema:
        //    targetElement -> ElementReferencesTargetElement

        /// <summary>
        /// Writes child elements for the specified Element element.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">Instance of ModelElement to write out.</param>
        /// <param name="writer">Output stream.</param>
        private static void WriteChildElements(SerializationContext serializationContext, Element element, XmlWriter writer)
        {
            // Write child relationships and child elements that are values of the embedding role.
            ReadOnlyCollection<ElementReferencesTargetElement> childRelationships = ElementReferencesTargetElement.GetLinksToTargetElement(element);
            // No targetElement wrapper is written when there are no links, and the reader copes
            // with that because it only reads when the tag is there.
            if (!serializationContext.Result.Failed && childRelationships.Count > 0)
            {
                // This literal has to match the tag ReadChildElements looks for, or saved links
                // will not load.
                writer.WriteStartElement("targetElement");
                foreach (ElementReferencesTargetElement childRelationship in childRelationships)
                {
                    // Checked on each pass so a failure in one link stops the remaining links from
                    // being written.
                    if (serializationContext.Result.Failed)
                        break;
                    // Write the child relationship.
                    DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(childRelationship.GetDomainClass().Id);
                    Debug.Assert(serializer != null, "Cannot find serializer for " + childRelationship.GetDomainClass().Name + "!");
                    serializer.Write(serializationContext, childRelationship, writer);
                }
                // Always closes the wrapper, even after a break, so the XML stays well formed up
                // to the failure.
                writer.WriteEndElement();
            }
       }
        #endregion

        #endregion // Writing

        #region Moniker support

        /// <summary>
        /// Calculates the qualified name of the given element, which is its Id.
        /// </summary>
        /// <param name="directory">Directory to look up serializer based on model element type.</param>
        /// <param name="element">Element to calculate the qualified name for.</param>
        /// <returns>Id of the element in "D" format.</returns>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            Debug.Assert(directory != null);
            if (directory == null)
                throw new ArgumentNullException("directory");
            Debug.Assert(element != null);
            if (element == null)
                throw new ArgumentNullException("element");

            Element instance = element as Element;
            Debug.Assert(instance != null, "Expecting an instance of Element!");
            // The id is written in "D" form, the same form CreateMonikerInstance rebuilds from a
            // moniker value, so names made here match keys parsed there.
            return instance.Id.ToString("D", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Gets the moniker qualifier of the given element, which is always empty.
        /// </summary>
        /// <param name="directory">Directory to look up serializer based on model element type.</param>
        /// <param name="element">Element to get the moniker qualifier for.</param>
        /// <returns>An empty string.</returns>
        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            Debug.Assert(directory != null);
            if (directory == null)
                throw new ArgumentNullException("directory");
            Debug.Assert(element != null);
            if (element == null)
                throw new ArgumentNullException("element");

            // There is no qualifier because the id alone already identifies the element.
            return string.Empty;
        }

        #endregion
    }
}

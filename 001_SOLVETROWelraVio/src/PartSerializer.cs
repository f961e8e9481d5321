using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Xml;

using Microsoft.VisualStudio.Modeling;
using System.Collections.ObjectModel;

namespace SOLVETRO.WelraVio
{
	/// <summary>
	/// Serializer for Part.
	/// </summary>
	public class PartSerializer : ElementSerializer
	{
		/// <summary>
		/// Cache from element tag to the class info of a concrete derived Part class. It is built
		/// on first use by TryCreateInstance and cleared by Reset.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Cache from moniker tag to the class info of a derived Part class. It is built on first
		/// use by TryCreateMonikerInstance and cleared by Reset. Unlike derivedClasses, it also
		/// takes in abstract classes, because references may name any derived kind.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		

		/// <summary>
		/// Initializes a new instance of the <see cref="PartSerializer"/> class.
		/// </summary>
		public PartSerializer()
		{
		}

        /// <summary>
        /// Resets any data cached by the serializer between serialization passes. Called from
        /// <see cref="DomainClassXmlSerializer.Reset"/>.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            // Clearing both caches makes the next pass rebuild them from its own directory, so
            // serializers or classes from an earlier pass are never reused.
            derivedClasses = null;
			derivedClassMonikers = null;
        }

		/// <summary>
		/// Name of the XML element serialized for the <see cref="Part"/> class.
		/// </summary>
		public override string XmlTagName
		{
            [DebuggerStepThrough]
			get
			{
				return "part";
			}
		}

        /// <summary>
        /// Name of the XML element serialized for a <see cref="Part"/> object's
        /// moniker.
        /// </summary>
        public override string MonikerTagName
        {
            [DebuggerStepThrough]
            get
            {
                return "partMoniker";
            }
        }

        /// <summary>
        /// Name of the XML attribute serialized for the moniker of the <see cref="Part"/> class.
        /// </summary>
        public override string MonikerAttributeName
        {
            [DebuggerStepThrough]
            get
            {
				return "Id";
            }
        }

        /// <summary>
        /// Reads the given instance of the Part class from the
		/// given serializationContext and given XmlReader.
        /// </summary>
		/// <param name="serializationContext">Context for the serialization. Errors and warnings should be reported through this.</param>
		/// <param name="element">The element being read.</param>
		/// <param name="reader">An XmlReader containing the Xml representation of the given element.</param>
        public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if(element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if(reader == null) throw new ArgumentNullException("reader");

            // Read all XML attribute encoded properties of this Part.
            ReadPropertiesFromAttributes(serializationContext, element, reader);
            // A failure while reading attributes leaves the children unread. The final Skip still
            // moves the reader past this element, so the caller stays in step.
            if (!serializationContext.Result.Failed)
            {
                // An empty element such as <part/> has no children. Calling SkipToFirstChild on it
                // would move the reader past the element, so the child loop is left out.
                if (!reader.IsEmptyElement)
                {
                    // Advance reader to first child element.
                    SerializationUtilities.SkipToFirstChild(reader);
                    //Read old extensions.
                    WelraVioSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

                    // Read all child XML elements of this Part.
                    while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                    {
                        // The base class consumes each child element it recognises. If the reader
                        // still sits on an element afterwards, that element is unknown here.
                        base.ReadElements(serializationContext, element, reader);

                        if(!serializationContext.Result.Failed &&
							!reader.EOF && reader.NodeType == XmlNodeType.Element)
                        {
                            // An unknown child is reported and skipped rather than failing the
                            // read. Without the skip the loop would spin forever on the same
                            // element.
                            WelraVioSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
                    }
                }
            }

            // This moves the reader past the end of this Part element. It runs on every path,
            // including failure, so the caller always resumes at the next sibling.
            SerializationUtilities.Skip(reader);
        }

		/// <summary>
        /// Reads all properties of the given instance of the Part class
		/// serialized with the XmlAttribute XmlCharacterData.
		/// </summary>
		/// <param name="serializationContext">Context for the serialization. Errors and warnings should be reported through this.</param>
		/// <param name="element">The element being read.</param>
		/// <param name="reader">An XmlReader pointing to an element with one or more attributes.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

            Part _part = element as Part;
			Debug.Assert(_part != null, "Expecting an instance of Part");
			
			// Read Name attribute.
			if (!serializationContext.Result.Failed) 
			{
				// A missing "name" attribute gives null and leaves the property at its current
				// value. An empty string is still passed on to TryGetValue.
				string serializedValueName = WelraVioSerializationHelper.Instance.
					ReadAttribute(serializationContext, element, reader, "name");
				if(serializedValueName != null)
				{
					string nameAsName;
					// Deserialize Name property from System.String 
					if(SerializationUtilities.TryGetValue(serializationContext, serializedValueName, out nameAsName))
					{
						_part.Name = nameAsName;
					}
					else
					{
						// A value that cannot be converted is reported as ignored, and the
						// property keeps its current value. Reading goes on unless the message
						// marks the result as failed.
						WelraVioSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "name", typeof(System.String), serializedValueName);
					}
				}
			}

			// Read PartType attribute.
			if (!serializationContext.Result.Failed) 
			{
				// Same handling as for "name": an absent attribute leaves PartType untouched.
				string serializedValuePartType = WelraVioSerializationHelper.Instance.
					ReadAttribute(serializationContext, element, reader, "partType");
				if(serializedValuePartType != null)
				{
					string partTypeAsPartType;
					// Deserialize PartType property from System.String 
					if(SerializationUtilities.TryGetValue(serializationContext, serializedValuePartType, out partTypeAsPartType))
					{
						_part.PartType = partTypeAsPartType;
					}
					else
					{
						WelraVioSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "partType", typeof(System.String), serializedValuePartType);
					}
				}
			}
        }

		
		/// <summary>
		/// Attempts to create an instance of a ModelElement (or one of its derived classes)
		/// based on the current reader location in the serialization context.
		/// </summary>
		/// <remarks>
		/// If no Part element (or derived element) can be read at the
		/// current location, this method will return null.
		/// </remarks>
		/// <param name="serializationContext">Context for the serialization. Errors and warnings should be reported through this.</param>
		/// <param name="reader">An XmlReader pointing to an element with zero or more attributes.</param>
		/// <param name="partition">The partition in which deserialized root elements should
		/// be created if no containment relationships have been serialized.</param>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if(reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if(partition == null) throw new ArgumentNullException("partition");
			
			ModelElement rootElement = null;

			if(!serializationContext.Result.Failed &&
				!reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Check if the location of the XmlReader is pointing at the
				// Part class element.
				string xmlTag = reader.LocalName;
				// Tags are compared exactly by current culture. Case differences such as "Part" do
				// not match "part", so such elements fall through to the derived lookup.
				if(string.Compare(xmlTag, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					rootElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
                    // The lookup table is built only when a tag other than "part" is first seen.
                    // Later calls in the same pass reuse it.
                    if (derivedClasses == null)
                        ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClasses != null);
					
					// Try to find a derived class of Part with an XmlSerializationName
					// which matches the XmlTag of the element.
					DomainClassInfo classInfo = null;
					// A tag that matches neither "part" nor any derived tag leaves rootElement
					// null. That tells the caller no Part could be read here.
					if(derivedClasses.TryGetValue(xmlTag, out classInfo) &&
						classInfo != null)
					{
						// The derived class's own serializer creates the instance, so the element
						// is built as that derived type and not as a plain Part.
						PartSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id) as PartSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + classInfo.Name + "!");

						rootElement = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return rootElement;
		}


		/// <summary>
		/// Creates an instance of the Part class
		/// represented at the current location in the XmlReader.
		/// </summary>
		/// <param name="serializationContext">Context for the serialization. Errors and warnings should be reported through this.</param>
		/// <param name="reader">An XmlReader pointing to an element with zero or more attributes.</param>
		/// <param name="partition">The partition in which the element should be created.</param>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// An absent or empty Id is not an error here. A new Guid is made and the file is only
			// warned about, so the element loses any references that pointed at its old identity.
			string id = reader.GetAttribute("Id");
			Guid elementId;
			try 
			{
				if (String.IsNullOrEmpty(id))
				{
					elementId = Guid.NewGuid();
					WelraVioSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, elementId);
				}
				else
				{
					// A non-empty Id that is not a valid Guid throws here and is caught below. The
					// element is then not created and null is returned.
					elementId = new Guid(id);
				}
				// The Id is assigned at construction, so monikers read elsewhere in the file can
				// resolve to this element by that Guid.
				return new Part(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, elementId));
			}
				
			catch (ArgumentNullException)
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
				return null;
			}
			catch (FormatException)
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
				return null;
			}
			catch (OverflowException)
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
				return null;
			}
		}
		
		/// <summary>
		/// Builds and populates a dictionary which allows a reverse lookup from
		/// element tag name to DomainClassInfo for all derived classes of Part.
		/// </summary>
		/// <param name="serializationContext">Context for the serialization. Errors and warnings should be reported through this.</param>
		/// <param name="domainDataDirectory">The DomainDataDirectory from which
		/// DomainClassInfos for all derived classes of Part should be
		/// retrieved.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// This is called only while the cache is null. Building it twice would add duplicate
			// keys and throw from Add.
			Debug.Assert(derivedClasses == null);
			
			// Need a case-sensitive (culture specific) comparer to
			// ensure there are no issues with things like Turkish I
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// Lookup the Part class
			DomainClassInfo root = domainDataDirectory.GetDomainClass(Part.DomainClassId);
			Debug.Assert(root != null, "Cannot find DomainClassInfo for ModelRoot!");

			// Enumerate over the full tree of derived classes, ignoring
			// abstract classes and building the derivedClasses dictionary with
			// classes whose serializers have an XmlSerializationName defined.
			ReadOnlyCollection<DomainClassInfo> descendants = root.AllDescendants;
			if(descendants != null)
			{
				foreach(DomainClassInfo classInfo in descendants)
				{
					// Ignore abstract classes
					Type implementationClass = classInfo.ImplementationClass;
					// Abstract classes are left out because an element tag must lead to a class
					// that can be instantiated. This differs from the moniker table.
					if(!implementationClass.IsAbstract)
					{
						// See if a serializer is defined for this class.
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id);
						if(serializer != null)
						{
							// See if a XmlSerializationName is defined for this class.
							string xmlSerializationName = serializer.XmlTagName;
							// Classes whose serializer has no tag name cannot be matched by an
							// element and are skipped.
							if(!String.IsNullOrEmpty(xmlSerializationName))
							{
								// (This should never happen). Check that there is
								// no duplicates between the XmlSerializationNames
								// of any two derived classes.
								Debug.Assert(!derivedClasses.ContainsKey(xmlSerializationName));
								// Add throws on a duplicate tag, so two derived classes sharing a
								// tag stop the table from being built even in release builds,
								// where the assert does nothing.
								derivedClasses.Add(xmlSerializationName, classInfo);
							}
						}
					}
				}
			}
		} //ConstructDerivedClassesLookupTable()

		/// <summary>
		/// Attempts to create an instance of a Moniker
		/// based on the current reader location in the serialization context.
		/// </summary>
		/// <param name="serializationContext">Context for the serialization. Errors and warnings should be reported through this.</param>
		/// <param name="reader">An XmlReader pointing to an element with zero 
		/// or more attributes.</param>
		/// <param name="sourceRolePlayer">The ModelElement that is the source
		/// (parent) of the relationship of type "relDomainClassId".</param>
		/// <param name="relDomainClassId">The Guid of the relationship whose
		/// target is the element pointed to by the given XmlReader.</param>
		/// <param name="partition">The partition in which the element should be created.</param>
		/// <returns>A Moniker if an element exists at the current reader 
		/// location in the serialization context, otherwise null.</returns>
		/// <remarks>If the moniker is unresolved, the caller should call CreateMonikerInstance
		/// to construct a moniker for the existing element using the relSerializer.
		/// </remarks>
		public override Moniker TryCreateMonikerInstance(
			SerializationContext serializationContext,
			XmlReader reader, ModelElement sourceRolePlayer, 
			Guid relDomainClassId, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if(reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(sourceRolePlayer != null);
			if(sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(partition != null);
			if(partition == null) throw new ArgumentNullException("partition");
			
			Moniker moniker = null;

			if(!serializationContext.Result.Failed &&
				!reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Check if the location of the XmlReader is pointing at the
				// Part class moniker element.
				string xmlTag = reader.LocalName;
				// Moniker tags are matched the same exact, case-sensitive way as element tags. An
				// unknown tag yields a null moniker.
				if(string.Compare(xmlTag, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// As with derivedClasses, the moniker table is built once per pass on first
					// need.
					if(derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClassMonikers != null);
					
					// Try to find a derived class of Part with an MonikerTagName
					// which matches the XmlTag of the element.
					DomainClassInfo classInfo = null;
					if(derivedClassMonikers.TryGetValue(xmlTag, out classInfo) &&
						classInfo != null)
					{
						// The derived serializer builds the moniker, but its CreateMonikerInstance
						// may still key it by its own class id.
						PartSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id) as PartSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + classInfo.Name + "!");

						moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}
		
		/// <summary>
		/// Creates an instance of a Moniker (of the root element type for this serializer) 
		/// based on the current reader location in the serialization context.
		/// </summary>
		/// <param name="serializationContext">Context for the serialization. Errors and warnings should be reported through this.</param>
		/// <param name="reader">An XmlReader pointing to an element with zero 
		/// or more attributes.</param>
		/// <param name="sourceRolePlayer">The ModelElement that is the source
		/// (parent) of the relationship of type "relDomainClassId".</param>
		/// <param name="relDomainClassId">The Guid of the relationship whose
		/// target is the element pointed to by the given XmlReader.</param>
		/// <param name="partition">The partition in which the element should be created.</param>
		/// <returns>The created Moniker, or null if the qualifier is missing or invalid.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The qualifier is read from the "Id" attribute of the moniker element. A missing or
			// empty value is reported, and the reference is dropped as null.
			string targetQualifier = WelraVioSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			if (String.IsNullOrEmpty(targetQualifier))
			{
				WelraVioSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				// Parsing and then reformatting with "D" normalises the text. For example,
				// "{0A1B...}" in braces or upper case becomes lower-case hyphenated form, so it
				// matches the key written by CalculateQualifiedName.
				Guid g = new Guid(targetQualifier);
				targetQualifier = g.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				// The key joins the normalised Guid text, the relationship id and Part's class id.
				// Resolution later matches it against elements registered under the same key.
				MonikerKey monikerKey = new MonikerKey(targetQualifier, relDomainClassId, Part.DomainClassId, partition.Store);
				Moniker moniker = new Moniker(monikerKey, partition.Store);
				// The file location, line and column are stored so that an unresolved reference
				// can be reported at its place in the source.
				moniker.Location = serializationContext.Location;
				IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
				// The line and column are set only when the reader can supply position info.
				// Otherwise they keep their defaults.
				if (xmlLineInfo != null)
				{
					moniker.Line = xmlLineInfo.LineNumber;
					moniker.Column = xmlLineInfo.LinePosition;
				}
				return moniker;
			}
			catch (FormatException)
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), targetQualifier);
				return null;
			}
			catch (OverflowException)
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), targetQualifier);
				return null;
			}
		} //CreateMonikerInstance()
		
		/// <summary>
		/// Builds and populates a dictionary which allows a reverse lookup from
		/// moniker tag name to DomainClassInfo for all derived classes of Part.
		/// </summary>
		/// <param name="serializationContext">Context for the serialization. Errors and warnings should be reported through this.</param>
		/// <param name="domainDataDirectory">The DomainDataDirectory from which
		/// DomainClassInfos for all derived classes of Part should be
		/// retrieved.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Same single-build rule as ConstructDerivedClassesLookupTable, since Add throws on a
			// repeated key.
			Debug.Assert(derivedClassMonikers == null);
			
			// Need a case-sensitive (culture specific) comparer to
			// ensure there are no issues with things like Turkish I
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// Lookup the Part class
			DomainClassInfo root = domainDataDirectory.GetDomainClass(Part.DomainClassId);
			Debug.Assert(root != null, "Cannot find DomainClassInfo for ModelRoot!");

			// Enumerate over the full tree of derived classes and build the
			// derivedClassMonikers dictionary with classes whose serializers
			// have a MonikerTagName defined.
			ReadOnlyCollection<DomainClassInfo> descendants = root.AllDescendants;
			if(descendants != null)
			{
				foreach(DomainClassInfo classInfo in descendants)
				{
					// See if a serializer is defined for this class.
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id);
					if(serializer != null)
					{
						// See if a MonikerTagName is defined for this class.
						string monikerXmlSerializationName = serializer.MonikerTagName;
						if(!String.IsNullOrEmpty(monikerXmlSerializationName))
						{
							// (This should never happen). Check that there is
							// no duplicates between the XmlSerializationNames
							// of any two derived classes.
							Debug.Assert(!derivedClassMonikers.ContainsKey(monikerXmlSerializationName));
							// Abstract classes are included here, unlike in the element table. A
							// duplicate moniker tag throws from Add.
							derivedClassMonikers.Add(monikerXmlSerializationName, classInfo);
						}
					}
				}
			}
		} //ConstructDerivedClassMonikersLookupTable()

		/// <summary>
		/// Creates and writes a Moniker element for the given
		/// ModelElement to the given XmlWriter.
		/// </summary>
		/// <param name="serializationContext">Context for the serialization. Errors and warnings should be reported through this.</param>
		/// <param name="element">The ModelElement for which
		/// a Moniker is to be serialized.</param>
		/// <param name="writer">The XmlWriter to write to.</param>
		/// <param name="sourceRolePlayer">Element playing the role of the relationship's AbsoluteSource.</param>
		/// <param name="relSerializer">The relationship serializer for the relationship which 
		/// contains the given element as its target.</param>
		public override void WriteMoniker(
			SerializationContext serializationContext,
			ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if(element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if(writer == null) throw new ArgumentNullException("writer");
			Debug.Assert(sourceRolePlayer != null);
			if(sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(relSerializer != null);
			if(relSerializer == null) throw new ArgumentNullException("relSerializer");
			
			// The qualifier is the element's Guid in "D" form, the same form CreateMonikerInstance
			// normalises to when reading back.
			string qualifier = CalculateQualifiedName(serializationContext.Directory, element);
			Debug.Assert(!String.IsNullOrEmpty(qualifier));

			writer.WriteStartElement(MonikerTagName);
			WelraVioSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, qualifier);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the given instance of the Part class to
		/// the given serializationContext and XmlWriter.
		/// </summary>
		/// <param name="serializationContext">Context for the serialization. Errors and warnings should be reported through this.</param>
		/// <param name="element">The element being written.</param>
		/// <param name="writer">The XmlWriter to write to.</param>
		/// <param name="rootElementSettings">Root element-specific settings for this serializer invocation,
		/// or null not an extension serializer.</param>
        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            Debug.Assert(serializationContext != null);
			if(serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if(element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if(writer == null) throw new ArgumentNullException("writer");

            // A schema namespace is written only when this Part is a root element with a target
            // namespace. Nested parts are written without one.
            if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
            {
               writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace );
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
            }
            else
            {
                writer.WriteStartElement(XmlTagName);
            }
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			// The Id is always written, so a file round trip keeps the element's identity and
			// existing monikers stay valid.
			writer.WriteAttributeString( "Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			
			// Write out Part properties that serialize themselves as
			// XmlAttribute (i.e. default serialization).
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Write extension stream sections if we are serializing in an extension context.
			if(rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// Extension sections are written only for root elements. ReadExtensions reads them
				// back from the first child position, so they must come before the child elements.
				WelraVioSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// After a failure, children are not written, but WriteEndElement still runs so the XML
			// stays well formed.
			if(!serializationContext.Result.Failed)
			{
				// Write out all constituent model elements and relationships that serialize this class.
				base.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
        }


		/// <summary>
		/// Writes all properties of the given instance
		/// of the Part class serialized with the XmlAttribute
		/// XmlCharacterData.
		/// </summary>
		/// <param name="serializationContext">Context for the serialization. Errors and warnings should be reported through this.</param>
		/// <param name="element">The element being written.</param>
		/// <param name="writer">The XmlWriter to write to.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			Part _part = element as Part;
			Debug.Assert(_part != null, "Expecting an instance of Part");
			
			string value;
			// Write Name attribute.
			if(!serializationContext.Result.Failed)
			{
				// Serialize Name property of type System.String
				value = _part.Name;
				// This second failure check stands against the one above it. It matters only if
				// reading the property could mark the result as failed.
				if(!serializationContext.Result.Failed)
				{
					// Null or empty values are not written at all. On reading, the attribute is
					// then absent and the property keeps its default, so an empty string is not
					// kept through a round trip as an empty value.
					if(!string.IsNullOrEmpty(value))
						WelraVioSerializationHelper.Instance.
							WriteAttributeString(serializationContext, element, writer, "name", value);
				}
			}
			// Write PartType attribute.
			if(!serializationContext.Result.Failed)
			{
				// Serialize PartType property of type System.String
				value = _part.PartType;
				if(!serializationContext.Result.Failed)
				{
					if(!string.IsNullOrEmpty(value))
						WelraVioSerializationHelper.Instance.
							WriteAttributeString(serializationContext, element, writer, "partType", value);
				}
			}
		}


		/// <summary>
		/// Constructs the qualified name for the given element.  For use when
		/// serializing the XML file.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			Part _part = element as Part;
			Debug.Assert(_part != null, "Expecting an instance of Part!");

            // This must match the normalised "D" form that CreateMonikerInstance builds, or
            // written references would fail to resolve when read back.
            return _part.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}
		
		/// <summary>
		/// Returns the moniker qualifier for the given element.
		/// </summary>
		/// <param name="directory">A DomainXmlSerializerDirectory.</param>
		/// <param name="element">Element to be named.</param>
		/// <returns>Always an empty string.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			// Parts are referenced by Guid alone, so no extra qualifier is needed to tell monikers
			// apart.
			return string.Empty;
		}
	}
	
}

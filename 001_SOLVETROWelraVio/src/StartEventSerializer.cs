using System;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using System.Collections.Generic;
using System.Diagnostics;

namespace SOLVETRO.WelraVio
{
	/// <summary>
	/// StartEventSerializer is used by the DslModeling framework to serialize and deserialize instances of StartEvent.
	/// </summary>
	public class StartEventSerializer : ElementSerializer
	{
		/// <summary>
		/// Lookup table from XML tag names of derived classes to their domain class info.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Lookup table from moniker tag names of derived classes to their domain class info.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructor
		/// <summary>
		/// StartEventSerializer Constructor
		/// </summary>
		public StartEventSerializer()
		{
		}
		#endregion

		#region Reset
		/// <summary>
		/// Clear any cached values
		/// </summary>
		public override void Reset()
		{
			// The base caches are cleared first, then both lookup tables. The next read rebuilds
			// them from whatever directory is current then.
			base.Reset();
			
			// Setting these to null is what makes the lazy builders run again. The builders assert
			// the table is still null.
			this.derivedClasses = null;
			
			this.derivedClassMonikers = null;
		}
		#endregion
		
		#region Public properties for qualified names

		/// <summary>
		/// StartEvent's XML tag name
		/// </summary>
		public override string XmlTagName
		{
			// The tag name must equal the name compared in TryCreateInstance, or saved StartEvents
			// will not be recognised when loaded.
			[DebuggerStepThrough] 
			get { return "startEvent"; }
		}
		
		/// <summary>
		/// StartEvent's Moniker XML tag name
		/// </summary>
		public override string MonikerTagName
		{
			// This name is matched in TryCreateMonikerInstance and written by WriteMoniker, so
			// both must agree.
			[DebuggerStepThrough] 
			get { return "startEventMoniker"; }
		}
		
		/// <summary>
		/// StartEvent's Moniker attribute name
		/// </summary>
		public override string MonikerAttributeName
		{
			// This attribute holds the target Id inside a moniker element. It is also the name
			// reported when that Id is missing or invalid.
			[DebuggerStepThrough] 
			get { return "Id"; }
		}
		
		#endregion

		#region Deserialization Methods
		
		#region Read and related members

		/// <summary>
		/// Read an instance of StartEvent from the passed in XmlReader.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">StartEvent instance to be deserialized.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// The asserts stop a debug run at the point of the call. The checks that follow throw
			// in every build.
			Debug.Assert(serializationContext != null);
			if (null == serializationContext)
				throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (null == element)
				throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (null == reader)
				throw new ArgumentNullException("reader");

			// Attributes are read while the reader is still on the start tag. Once it moves to the
			// first child they are no longer available.
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			if (!serializationContext.Result.Failed)
			{
				// If the <elementName> node is completely empty, then we can just return
				// because there definitely won't be any child elements.
				if (!reader.IsEmptyElement)
				{
					// Skip through the XmlElement representing this ModelElement.
					SerializationUtilities.SkipToFirstChild(reader);

					// Extension data is read before the regular child elements, in the same order
					// that Write produces them.
					WelraVioSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

					// Child elements are read repeatedly until a non-element node or a failure. An
					// unrecognised child is reported and skipped, and the loop continues so later
					// recognised children are still read.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							// At this point we are expecting to have just read all children of this element.
							// If we have any additional child elements left, they might be
							// extension serializers. If the serializer is not found, then the
							// WelraVioSerializationHelper will have already reported an error.
							WelraVioSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// Without this skip the reader would stay on the same unknown element,
							// and the loop would never advance.
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}

			// Always read in the current closing tag for this element, if applicable.
			SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Creates an instance of the appropriate class based on qualified
		/// XML name of the XmlElement that represents the XML serialization of it.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="partition">Partition to add created element to.</param>
		/// <returns>Created instance (if successfully created) or null (if creation failed).</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (null == serializationContext)
				throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (null == reader)
				throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (null == partition)
				throw new ArgumentNullException("partition");

			ModelElement element = null;

			if (!serializationContext.Result.Failed && !reader.EOF)
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					string qualifiedName = reader.LocalName;
	
					// Get this class type's XmlTagName
					if (0 == String.Compare(qualifiedName, this.XmlTagName, StringComparison.CurrentCulture))
					{
						// Class name is same as this class
						element = this.CreateInstance(serializationContext, reader, partition);
					}
					else
					{
						// Class name is a derived class name
						if (this.derivedClasses == null)
						{
							// The table is built on first use and kept until Reset. The cost is
							// paid once per serializer, not once per element.
							this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
						}
						Debug.Assert(this.derivedClasses != null);
	
						DomainClassInfo derivedClassInfo = null;
						// A tag name that matches neither this class nor a known descendant gives
						// null, and nothing is reported here.
						if (this.derivedClasses.TryGetValue(qualifiedName, out derivedClassInfo) && derivedClassInfo != null)
						{
							// Found a derived class; get a serializer for it and create its instance
							StartEventSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as StartEventSerializer;
							// Descendants must be served by a serializer derived from
							// StartEventSerializer, because the cast result is used directly.
							Debug.Assert(derivedClassSerializer != null, "Cannot find serializer for " + derivedClassInfo.Name + "!");
							element = derivedClassSerializer.CreateInstance(serializationContext, reader, partition);
						}
					}
				}
			}
	
			return element;
		}
		
		
		/// <summary>
		/// Creates an instance of the StartEvent class using the passed in XmlReader.
		/// </summary>
		/// <param name="serializationContext">Serialization context to create instance for</param>
		/// <param name="reader">XmlReader to deserialize attributes from.</param>
		/// <param name="partition">Partition to create StartEvent instance in.</param>
		/// <returns>Created instance, or null if not</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{		
			// The attribute name must stay equal to the one Write emits, or saved files will not
			// load their Ids.
			string stringRepresentation = reader.GetAttribute("Id"); // MetadataStrings.CommonTypes.Id is internal, must duplicate string constant here.
			Guid instanceId;
			try
			{
				// With no Id in the file, a fresh Guid is made so the element still loads. Any
				// moniker elsewhere that pointed at the old element cannot resolve to it.
				if (String.IsNullOrEmpty(stringRepresentation))
				{
					instanceId = Guid.NewGuid();
					WelraVioSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, instanceId);
				}
				else
				{
					instanceId = new Guid(stringRepresentation);
				}
				
				// The Id is set as the element is constructed, through the property assignment, so
				// the store never holds this element under a different Id.
				return new StartEvent(partition
				, new PropertyAssignment(ElementFactory.IdPropertyAssignment, instanceId)
				);
			}
			catch (ArgumentNullException)
			{
				// Issue warning regarding invalid element Id
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), stringRepresentation); // MetadataStrings.CommonTypes.Id is internal, duplicate string constant
			}
			catch (FormatException)
			{
				// Issue warning regarding invalid element Id
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), stringRepresentation); // MetadataStrings.CommonTypes.Id is internal, duplicate string constant
			}
			catch (OverflowException)
			{
				// Issue warning regarding invalid element Id
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), stringRepresentation); // MetadataStrings.CommonTypes.Id is internal, duplicate string constant
			}
			// Reached only after one of the catches has reported the bad Id. The caller gets null
			// instead of an element.
			return null;
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClasses == null);
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(StartEvent.DomainClassId);
			Debug.Assert(domainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");

			// First, get all derived classes and concrete subclasses from this class
			// and put them in a list
			ICollection<DomainClassInfo> derivedClassesFromClass = domainClassInfo.AllDescendants;
			if (derivedClassesFromClass != null)
			{
				foreach (DomainClassInfo derived in derivedClassesFromClass)
				{
					// First, check to see if this class supports serialization
					Type derivedClassType = derived.ImplementationClass;
					// Abstract classes cannot be instantiated from XML, so they never enter the
					// tag-name table.
					if (!derivedClassType.IsAbstract)
					{
						// Now, for each of the concrete subclasses of this class,
						// add them to the lookup table (assuming they have qualified names)
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derived.Id);
						if (derivedSerializer != null)
						{
							string derivedQualifiedName = derivedSerializer.XmlTagName;
							// Descendants without a tag name are left out, so they can never be
							// matched while reading.
							if (!String.IsNullOrEmpty(derivedQualifiedName))
							{
								// Two descendants sharing one tag name would make Add throw, so
								// tag names must be unique within this hierarchy.
								Debug.Assert(!this.derivedClasses.ContainsKey(derivedQualifiedName));
								this.derivedClasses.Add(derivedQualifiedName, derived);
							}
						}
					}
					else
					{
						// If the class is abstract, we can just skip it because it has no serializer
					}
				}
			}
		}
		
		/// <summary>
		/// Creates an instance of the appropriate class based on qualified
		/// XML name of the XmlElement that represents the XML serialization of it.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="sourceRolePlayer">ModelElement on source end of relationship.</param>
		/// <param name="relDomainClassId">Domain class ID of the relationship.</param>
		/// <param name="partition">Partition to add created element to.</param>
		/// <returns>Created instance (if successfully created) or null (if creation failed).</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (null == serializationContext)
				throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (null == reader)
				throw new ArgumentNullException("reader");
			Debug.Assert(sourceRolePlayer != null);
			if (null == sourceRolePlayer)
				throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(partition != null);
			if (null == partition)
				throw new ArgumentNullException("partition");

			Moniker moniker = null;

			if (!serializationContext.Result.Failed && !reader.EOF)
			{
				if (reader.NodeType == XmlNodeType.Element) 
				{
					string qualifiedName = reader.LocalName;
	
					// Get this class type's XmlTagName
					if (0 == String.Compare(qualifiedName, this.MonikerTagName, StringComparison.CurrentCulture))
					{
						// Class name is same as this class
						moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
					else
					{
						// Class name is a derived class name
						if (this.derivedClassMonikers == null)
						{
							// This is built lazily like the element table. It is a separate table
							// because moniker tag names differ from element tag names.
							this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
						}
						Debug.Assert(this.derivedClassMonikers != null);
	
						DomainClassInfo derivedClassInfo = null;
						// An unknown moniker tag gives a null moniker without a report at this
						// level.
						if (this.derivedClassMonikers.TryGetValue(qualifiedName, out derivedClassInfo) 
							&& derivedClassInfo != null)
						{
							StartEventSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as StartEventSerializer;
							Debug.Assert(derivedClassSerializer != null, "Cannot find serializer for " 
														+ derivedClassInfo.Name + "!");
							
							// The derived serializer builds the moniker, so its own moniker
							// attribute and class Id are used.
							moniker = derivedClassSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
						}
					}
				}
			}
	
			return moniker;
		}
		
		/// <summary>
		/// Creates a moniker for an instance of the StartEvent class using the passed in XmlReader.
		/// </summary>
		/// <param name="serializationContext">Serialization context to create moniker for.</param>
		/// <param name="reader">XmlReader to deserialize attributes from.</param>
		/// <param name="sourceRolePlayer">ModelElement on source end of relationship.</param>
		/// <param name="relDomainClassId">Domain class ID of the relationship.</param>
		/// <param name="partition">Partition to create StartEvent instance in.</param>
		/// <returns>Created instance, or null if not</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Get attribute to store Id in the Moniker
			string stringRepresentation = WelraVioSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);

			// A missing or empty Id attribute gives no moniker. This is reported here, and the
			// caller receives null.
			if (String.IsNullOrEmpty(stringRepresentation))
			{
				WelraVioSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName); 
				return null;
			}
			
			try
			{
				Guid guidRepresentation = new Guid(stringRepresentation);
				// The Guid is parsed and re-emitted in "D" form so that every spelling of one Id
				// gives the same moniker key. For example, "{0A1B...}" with braces and capitals
				// becomes 32 lowercase hex digits in 8-4-4-4-12 groups without braces, matching
				// what CalculateQualifiedName writes.
				stringRepresentation = guidRepresentation.ToString("D", CultureInfo.CurrentCulture);

				// The key joins the normalised Id, the relationship's domain class and StartEvent's
				// domain class. A reference resolves only if all three match the target element.
				Moniker result = new Moniker(new MonikerKey(stringRepresentation, relDomainClassId, StartEvent.DomainClassId, partition.Store), partition.Store);
				result.Location = serializationContext.Location;
				// Line and column are copied only when the reader tracks positions, so any later
				// failure to resolve this moniker can point at its place in the file.
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					result.Line = lineInfo.LineNumber;
					result.Column = lineInfo.LinePosition;
				}

				return result;
			}
			catch (FormatException)
			{
				// Issue warning regarding invalid Moniker Id
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), stringRepresentation);
				return null;
			}
			catch (OverflowException)
			{
				// Issue warning regarding invalid element Id
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), stringRepresentation);
				return null;
			}
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClassMonikers == null);
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(StartEvent.DomainClassId);
			Debug.Assert(domainClassInfo != null, "Cannot find DomainClassInfo for ModelRoot!");

			// First, get all derived classes and concrete subclasses from this class
			// and put them in a list
			ICollection<DomainClassInfo> derivedClassesFromClass = domainClassInfo.AllDescendants;
			if (derivedClassesFromClass != null)
			{
				foreach (DomainClassInfo derived in derivedClassesFromClass)
				{

					// Now, for each of the concrete subclasses of this class,
					// add them to the lookup table (assuming they have qualified names)
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derived.Id);
					if (derivedSerializer != null)
					{
						string derivedMonikerTagName = derivedSerializer.MonikerTagName;
						if (!String.IsNullOrEmpty(derivedMonikerTagName))
						{
							Debug.Assert(!this.derivedClassMonikers.ContainsKey(derivedMonikerTagName));
							this.derivedClassMonikers.Add(derivedMonikerTagName, derived);
						}
					}
				}
			}
		}
		#endregion
		#endregion
		
		#region Serialization Methods
		#region WriteMoniker and related members not generally overriden

		/// <summary>
		/// Writes out a moniker XML representation of the StartEvent instance to the given XmlWriter.
		/// </summary>
		/// <param name="serializationContext">Serialization context to create moniker for.</param>
		/// <param name="element">Element to use to write moniker from.</param>
		/// <param name="writer">XmlWriter to write moniker data to.</param>
		/// <param name="sourceRolePlayer">ModelElement on source end of relationship.</param>
		/// <param name="relSerializer">Relationship serializer.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			Debug.Assert(serializationContext != null);
			if (null == serializationContext)
				throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (null == element)
				throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (null == writer)
				throw new ArgumentNullException("writer");
			Debug.Assert(sourceRolePlayer != null);
			if (null == sourceRolePlayer)
				throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(relSerializer != null);
			if (null == relSerializer)
				throw new ArgumentNullException("relSerializer");

			// The qualified name is just the element Id in "D" form, so moniker text and element
			// Id text match character for character.
			string qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
			Debug.Assert(!String.IsNullOrEmpty(qualifiedName));

			writer.WriteStartElement(this.MonikerTagName);
			// The moniker's only content is the Id attribute. Its name must match
			// MonikerAttributeName, which CreateMonikerInstance reads.
			WelraVioSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}
		#endregion //WriteMoniker and related members not generally overridden
		
		#region Write and Related Members
		/// <summary>
		/// Write element for StartEvent.
		/// </summary>
		/// <param name="serializationContext">Serialization context for serialization of StartEvent.</param>
		/// <param name="element">ModelElement to be serialized.</param>		
		/// <param name="writer">XmlWriter to write serialized XML data to.</param>
		/// <param name="rootElementSettings">RootElementSettings describing the root element being written, or <c>null</c> if the element being written is not a root element.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(serializationContext != null);
			if (null == serializationContext)
				throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (null == element)
				throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (null == writer)
				throw new ArgumentNullException("writer");

			// The schema namespace and the domain model namespace declarations are written only
			// for a root element with a target namespace. Nested elements take the default.
			if (null != rootElementSettings && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			// Only root elements carry the version. It is written with four components, for
			// example 1.2.3.4.
			if (null != rootElementSettings && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			// Write the 'Id' attribute for the ModelElement (all top level elements need one
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture)); // MetadataStrings.CommonTypes.Id is internal, duplicate string constant here

			// Writes out attributes for this element that correspond to properties
			// directly from the ModelElement class
			WritePropertiesAsAttributes(serializationContext, element, writer);
			
			// Write out extensions if present
			if (null != rootElementSettings && !serializationContext.Result.Failed)
			{
				WelraVioSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// Children are skipped after a failure, but the end tag is still written so the output
			// stays well-formed XML.
			if (!serializationContext.Result.Failed)
			{
				// Write out ModelElements on ends of relationships from this class
				WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}
		#endregion

		#region CalculateQualifiedName and related members

		/// <summary>
		/// This returns the fully qualified ID to use for a model element in
		/// a document. By default the document ID is the same as Id.StringValue
		/// However in some cases it may be necessary for the serializer to 
		/// manipulate the ID returned. For example, a serializer for a 
		/// diagram type might use a different format. Serializers are allowed
		/// to return null to Write/ReadElement in which case the SerializationManager
		/// will ignore the element. This can be useful for implementing 
		/// temporary elements that should not be serialized etc.
		/// </summary>
		/// <param name="directory">The directory containing the serializer.</param>
		/// <param name="element">The element we want to serialize.</param>
		/// <returns>The qualified name e.g. a diagrampath\Id.ToString.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (null == directory)
				throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (null == element)
				throw new ArgumentNullException("element");

			StartEvent typedElement = element as StartEvent;
			Debug.Assert(typedElement != null, "Expecting an instance of StartEvent!");

			// The "D" form used here is the same one read back and normalised when monikers are
			// created.
			return typedElement.Id.ToString("D", CultureInfo.CurrentCulture); // MetadataStrings.CommonTypes.Id is internal, duplicate string constant here
		}
		
		/// <summary>
		/// Get the qualifier for the moniker
		/// </summary>
		/// <param name="directory">The directory containing the serializer.</param>
		/// <param name="element">Element to get qualifier for.</param>
		/// <returns></returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (null == directory)
				throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (null == element)
				throw new ArgumentNullException("element");

			// StartEvent monikers carry no qualifier, so the Id alone identifies the target.
			return String.Empty;
		}
		#endregion
		#endregion
	}
}

namespace SOLVETRO.WelraVio
{
	using System;
	using System.Diagnostics;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.Xml;

	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	#region Xml Serializer Class

	/// <summary>
	/// Class to serialize instances of the serializable elements.
	/// </summary>
	public class StopEventShapeSerializer : ImageShapeSerializer
	{
		#region Member Variables
		/// <summary>
		/// Maps an XML tag name to a concrete class derived from StopEventShape. It is null until
		/// first needed and reset to null by Reset.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses = null;
		/// <summary>
		/// Maps a moniker tag name to a class derived from StopEventShape, abstract classes
		/// included. It has the same lifetime as derivedClasses.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers = null;
		#endregion
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public StopEventShapeSerializer()
		{
		}

		#endregion
		/// <summary>
		/// See <see cref="T:Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer"/>.<see cref="Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer.Reset"/>.
		/// </summary>
		public override void Reset()
		{
			// Both lookup tables depend on the domain data directory and the serializer directory
			// in use, so they are dropped here and rebuilt on the next lookup.
			base.Reset();

			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#region Properties

		/// <summary>
		/// Name of the XML tag of an instance of <see cref="T:SOLVETRO.WelraVio.StopEventShape"/>.
		/// See <see cref="T:Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer"/>.<see cref="Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer.XmlTagName"/>.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				// The tag names and the Id attribute are part of the saved file format. Renaming
				// them makes existing files unreadable.
				return "stopEventShape";
			}
		}

		/// <summary>
		/// Name of the XML tag of a Moniker instance of <see cref="T:SOLVETRO.WelraVio.StopEventShape"/>.
		/// See <see cref="T:Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer"/>.<see cref="Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer.MonikerTagName"/>.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "stopEventShapeMoniker";
			}
		}

		/// <summary>
		/// Name of the attribute on a Moniker tag that holds the moniker.
		/// See <see cref="T:Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer"/>.<see cref="Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer.MonikerAttributeName"/>.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}
		#endregion
		#region Serialization Methods

		/// <summary>
		/// Processes an Xml tag corresponding to an instance of <see cref="T:SOLVETRO.WelraVio.StopEventShape"/> in an Xml file.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element corresponding to the Xml tag</param>
		/// <param name="reader">Xml reader</param>
		/// <remarks>See <see cref="T:Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer"/>.<see cref="Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer.Read"/>.</remarks>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");			

			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");			

			Debug.Assert(reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");

			// Read the attributes
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// When attribute reading has already failed, the body is not parsed at all, but the
			// Skip below still runs so the reader moves past this element either way.
			if (!serializationContext.Result.Failed)
			{				
				if (!reader.IsEmptyElement)
				{
					// Extensions are read before the known child elements, so they must come first
					// in the file for ReadExtensions to see them.
					SerializationUtilities.SkipToFirstChild(reader);

					// Read possible unserializable elements and extensions
					WelraVioSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

					// ReadElements consumes only the child tags it recognises. Any element still
					// current after it returns is reported and skipped, so the loop always
					// advances and cannot spin on an unknown tag.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// Handling all the child XML tags
						this.ReadElements(serializationContext, element, reader);

						// See whether any Xml child elements were not processed
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							WelraVioSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// This always runs, on success, failure or an empty element, and leaves the reader
			// past this element's end tag, ready for the caller's next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Attempts to construct an instance of the <see cref="T:SOLVETRO.WelraVio.StopEventShape"/> class from the current Xml tag being processed.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Xml reader</param>
		/// <param name="partition">Partition</param>
		/// <returns>Created instance</returns>
		/// <remarks>
		/// If the xml tag corresponds the the instance being deserialized, then an instance is constructed from the tag; otherwise, the
		/// method looks at derived classes from this class and attempts to deserialize any
		/// instances in derived classes.
		/// </remarks>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");			

			Debug.Assert(reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");
			
			Debug.Assert(partition != null);
			if (partition == null)
				throw new ArgumentNullException("partition");

			ModelElement newInstance = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tag = reader.LocalName;
				// An exact tag match builds this class. Any other tag is tried against the
				// concrete derived classes, and null means neither matched.
				if (String.Compare(tag, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// If this is an instance of this class' instance, then create it here
					newInstance = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Create this table on demand to handle derived classes
					if (this.derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Debug.Assert(this.derivedClasses != null);

					// If this is an instance of a derived class, then lookup a
					// a serializer for this derived class and invoke its ReadInstance method.
					DomainClassInfo subClass = null;
					// A tag not found in the table gives null, so the caller can try other
					// serializers.
					if (this.derivedClasses.TryGetValue(tag, out subClass) && subClass != null)
					{
						// Derived serializers must derive from this class; the cast expects that.
						StopEventShapeSerializer serializer = serializationContext.Directory.GetSerializer(subClass.Id) as StopEventShapeSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + subClass.Name + "!");
						newInstance = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newInstance;
		}

		/// <summary>
		/// Constructs an instance of type <see cref="StopEventShape"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Xml reader</param>
		/// <param name="partition">Partition</param>
		/// <returns>Created instance</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Process Id attribute to construct instance of the StopEventShape
			// The element's identity comes from the file so that monikers written elsewhere in the
			// file, which hold this same Id, resolve to it.
			string guidValue = reader.GetAttribute("Id");
			Guid idFromFile;
			ModelElement instance;
			try
			{
				// With no Id, the element gets a new identity that nothing in the file refers to.
				// The load continues and a message is reported.
				if (string.IsNullOrEmpty(guidValue))
				{
					// No Id attribute is present in the Xml file (likely a hand authored Xml file),
					// we generate a new Guid for this instance. Optionally, we return a warning as well.
					idFromFile = Guid.NewGuid();
					WelraVioSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, idFromFile);
				}
				else
				{
					// An Id attribute was found in the Xml file, we create the instance using it.
					idFromFile = new Guid(guidValue);
				}
				instance = new StopEventShape(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, idFromFile)
				);
			}
			catch (ArgumentNullException)
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), guidValue);
				return null;
			}
			catch (FormatException)
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), guidValue);
				return null;
			}
			catch (OverflowException)
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), guidValue);
				return null;
			}
			#endregion

			return instance;
		}

		#endregion
		#region Deserialization Helper Methods

		/// <summary>
		/// Every serializer is responsible for instantiating its sub class. In order
		/// to do so, it constructs a lookup table that allows it to find the serializers
		/// for instantiation.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="domainDataDirectory">Domain data directory</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClasses == null);

			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo storeClass = domainDataDirectory.GetDomainClass(StopEventShape.DomainClassId);
			Debug.Assert(storeClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> derivedClasses = storeClass.AllDescendants;
			if (derivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedClasses)
				{
					Type implClass = derivedClass.ImplementationClass;
					// Abstract classes are skipped because no instance of them can be created from
					// a tag.
					if (implClass.IsAbstract)
					{
						continue;
					}
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (serializer != null)
					{
						string tagName = serializer.XmlTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							// Two derived classes with the same tag name would make Add throw, so
							// tag names must be unique across descendants.
							Debug.Assert(!this.derivedClasses.ContainsKey(tagName));
							this.derivedClasses.Add(tagName, derivedClass);
						}
					}
				}
			}
		}
		#endregion
		#region Monikers

		/// <summary>
		/// Attempts to construct an instance of the Moniker representing the <see cref="T:SOLVETRO.WelraVio.StopEventShape"/> class from the current Xml tag being processed.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Xml reader</param>
		/// <param name="sourceRolePlayer">Parent element of the relationship</param>
		/// <param name="relDomainClassId">Relationship class of which the instance being deserialized is an opposite end</param>
		/// <param name="partition">Partition</param>
		/// <returns>Instance of the Moniker class</returns>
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
				string tag = reader.LocalName;
				if (String.Compare(tag, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// If the tag of the current Xml element being processed matches this instance's Moniker
					// tag, in other words, this is an instance of the <see cref="T:SOLVETRO.WelraVio.StopEventShape"/> class,
					// then create an instance of it here.
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Create this table on demand in case we get a reference to an instance
					// of a derived class
					if (this.derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Debug.Assert(this.derivedClassMonikers != null);

					// If this is an instance of a derived class, then lookup a
					// a serializer for this derived class and invoke its ReadInstance method.
					DomainClassInfo subClass = null;
					if (this.derivedClassMonikers.TryGetValue(tag, out subClass) && subClass != null)
					{
						StopEventShapeSerializer serializer = serializationContext.Directory.GetSerializer(subClass.Id) as StopEventShapeSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + subClass.Name + "!");
						moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Creates an instance of the Moniker representing the <see cref="T:SOLVETRO.WelraVio.StopEventShape"/> class
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Xml reader</param>
		/// <param name="sourceRolePlayer">Parent element of the relationship</param>
		/// <param name="relDomainClassId">Relationship class of which the instance being deserialized is an opposite end</param>
		/// <param name="partition">Partition</param>
		/// <returns>Instance of the Moniker class</returns>
		/// <remarks>The partition parameter is used to provide string resolution support for meta-models that understand domain contexts.</remarks>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string guidValue = WelraVioSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A reference with no Id cannot be resolved later, so it is reported and dropped here
			// instead of becoming a moniker with an empty key.
			if (string.IsNullOrEmpty(guidValue))
			{
				WelraVioSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				// Parsing and then reformatting with "D" makes the key the same canonical text
				// that CalculateQualifiedName writes. For example, a braced 38-character form and
				// the plain 36-character hyphenated form of the same Guid both become the
				// 36-character form, so the two refer to one element.
				Guid guid = new Guid(guidValue);
				guidValue = guid.ToString("D", CultureInfo.CurrentCulture);
				// The key pairs the Id with the relationship and this domain class. Resolution
				// therefore matches only a StopEventShape element reached through that
				// relationship.
				Moniker moniker = new Moniker(new MonikerKey(guidValue, relDomainClassId, StopEventShape.DomainClassId, partition.Store), partition.Store);
				moniker.Location = serializationContext.Location;
				// Line and column are copied only when the reader tracks positions, so that errors
				// from unresolved monikers can point into the file. Other readers leave both
				// unset.
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (FormatException)
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), guidValue);
				return null;
			}
			catch (OverflowException)
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), guidValue);
				return null;
			}
		}

		/// <summary>
		/// Every serializer is responsible for instantiating its sub class. In order
		/// to do so, it constructs a lookup table that allows it to find the serializers
		/// for instantiation.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="domainDataDirectory">Domain data directory</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClassMonikers == null);

			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo storeClass = domainDataDirectory.GetDomainClass(StopEventShape.DomainClassId);

			Debug.Assert(storeClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> derivedClasses = storeClass.AllDescendants;
			if (derivedClasses != null)
			{
				// Unlike the instance table, abstract classes are kept here, because a reference
				// may name one by its moniker tag.
				foreach (DomainClassInfo derivedClass in derivedClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							// Moniker tag names must also be unique, or Add throws.
							Debug.Assert(!this.derivedClassMonikers.ContainsKey(tagName));
							this.derivedClassMonikers.Add(tagName, derivedClass);
						}
					}
				}
			}
		}

		#endregion
		#region Write

		/// <summary>
		/// Writes an Xml moniker identifying an element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to persist an Xml moniker for.</param>
		/// <param name="writer">XmlWriter to write Xml to.</param>
		/// <param name="sourceRolePlayer">ModelElement that will be written out as the opposite RolePlayer.</param>
		/// <param name="relSerializer">DomainRelationshipXmlSerializer requesting the moniker.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");

			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			Debug.Assert(writer != null);
			if (writer == null)
				throw new ArgumentNullException("writer");

			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null)
				throw new ArgumentNullException("sourceRolePlayer");

			Debug.Assert(relSerializer != null);
			if (relSerializer == null)
				throw new ArgumentNullException("relSerializer");

			// The moniker is the Id alone in "D" form, which CreateMonikerInstance normalises to
			// when it reads the reference back.
			string monikerFileId = this.CalculateQualifiedName(serializationContext.Directory, element);

			Debug.Assert(!string.IsNullOrEmpty(monikerFileId));

			// The moniker tag and its Id attribute must match MonikerTagName and
			// MonikerAttributeName, which TryCreateMonikerInstance uses to recognise the
			// reference.
			writer.WriteStartElement(this.MonikerTagName);
			WelraVioSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerFileId);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes the specified <see cref="T:SOLVETRO.WelraVio.StopEventShape"/> to the specified <see cref="T:Microsoft.VisualStudio.Modeling.SerializationContext"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element</param>
		/// <param name="writer">XmlWriter to write Xml to</param>
		/// <param name="rootElementSettings">Values used by the serializer for a root element, or null if the element is not serialized as a root element</param>
		/// <remarks>
		/// An instance of <see cref="T:SOLVETRO.WelraVio.StopEventShape"/> is serialized along with its properties and nested elements to the specified serialization context.
		/// </remarks>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");			

			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");			
			
			Debug.Assert(writer != null);
			if (writer == null)
				throw new ArgumentNullException("writer");

			// A root element with a schema namespace also declares the domain model namespaces on
			// its start tag. Nested elements carry no namespace.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			// Version.ToString(4) throws unless all four version parts are defined.
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// This is the same "D" form produced by CalculateQualifiedName, so monikers written
			// for this element match this Id when the file is read back.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			#region Serialize Properties
			// Attributes must be written here, before extensions and child elements, because
			// XmlWriter cannot add attributes once element content has started.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			#endregion

			// For the root element, serialize extensions and unserializable elements
			if ((rootElementSettings != null) && !serializationContext.Result.Failed)
			{
				// Persist any preserved extensions
				WelraVioSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			#region Serialize any child elements
			// After a failure, no child elements are written, but the end tag below is still
			// written so the XML stays well formed.
			if (!serializationContext.Result.Failed)
			{
				// Call methods to write all owned child elements
				this.WriteElements(serializationContext, element, writer);

			}
			#endregion

			writer.WriteEndElement();
		}
		#endregion
		#region Id and Moniker Construction Methods

		/// <summary>
		/// Constructs a fully qualified name for a specified element
		/// </summary>
		/// <param name="element">Element to construct a symbol for</param>
		/// <param name="directory">DomainXmlSerializerDirectory</param>
		/// <returns>Symbol string</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");			
			
			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");			

			StopEventShape instance = element as StopEventShape;
			Debug.Assert(instance != null, "Expecting an instance of StopEventShape!");

			// This Guid text is the whole moniker key. If its format changes, the normalisation in
			// CreateMonikerInstance must change with it, or references will not resolve.
			return instance.Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// MonikerQualifier is used to uniquely identify a Moniker
		/// instance of a type in the set of Moniker instances that it
		/// maintains. It is used to optimize CreateMonikerInstance().
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory</param>
		/// <param name="element">ModelElement for which the qualifier is being sought</param>
		/// <returns>Section of the Moniker that will be used to uniquely identify this serializer from the Moniker</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");			
			
			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");			

			// The qualified name is a Guid that is unique by itself, so no extra qualifier is
			// needed to tell monikers apart.
			return string.Empty;
		}
		#endregion
	}
	#endregion	
}

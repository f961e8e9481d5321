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
	public class WelraVioDiagramSerializer : DiagramSerializer
	{
		#region Member Variables
		/// <summary>
		/// Maps an XML tag name to a concrete class derived from WelraVioDiagram. It is null until
		/// first needed and reset to null by Reset.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses = null;
		/// <summary>
		/// Maps a moniker tag name to a class derived from WelraVioDiagram, abstract classes
		/// included. It has the same lifetime as derivedClasses.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers = null;
		#endregion
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public WelraVioDiagramSerializer()
		{
		}

		#endregion
		/// <summary>
		/// See <see cref="T:Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer"/>.<see cref="Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer.Reset"/>.
		/// </summary>
		public override void Reset()
		{
			base.Reset();

			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#region Properties

		/// <summary>
		/// Name of the XML tag of an instance of <see cref="T:SOLVETRO.WelraVio.WelraVioDiagram"/>.
		/// See <see cref="T:Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer"/>.<see cref="Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer.XmlTagName"/>.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "welraVioDiagram";
			}
		}

		/// <summary>
		/// Name of the XML tag of a Moniker instance of <see cref="T:SOLVETRO.WelraVio.WelraVioDiagram"/>.
		/// See <see cref="T:Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer"/>.<see cref="Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer.MonikerTagName"/>.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "welraVioDiagramMoniker";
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
		/// Processes an Xml tag corresponding to an instance of <see cref="T:SOLVETRO.WelraVio.WelraVioDiagram"/> in an Xml file.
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

			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed)
			{				
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);

					WelraVioSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);

						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							WelraVioSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Attempts to construct an instance of the <see cref="T:SOLVETRO.WelraVio.WelraVioDiagram"/> class from the current Xml tag being processed.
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
				if (String.Compare(tag, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					newInstance = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (this.derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Debug.Assert(this.derivedClasses != null);

					DomainClassInfo subClass = null;
					if (this.derivedClasses.TryGetValue(tag, out subClass) && subClass != null)
					{
						WelraVioDiagramSerializer serializer = serializationContext.Directory.GetSerializer(subClass.Id) as WelraVioDiagramSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + subClass.Name + "!");
						newInstance = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newInstance;
		}

		/// <summary>
		/// Constructs an instance of type <see cref="WelraVioDiagram"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Xml reader</param>
		/// <param name="partition">Partition</param>
		/// <returns>Created instance</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Process Id attribute to construct instance of the WelraVioDiagram
			string guidValue = reader.GetAttribute("Id");
			Guid idFromFile;
			ModelElement instance;
			try
			{
				if (string.IsNullOrEmpty(guidValue))
				{
					idFromFile = Guid.NewGuid();
					WelraVioSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, idFromFile);
				}
				else
				{
					idFromFile = new Guid(guidValue);
				}
				instance = new WelraVioDiagram(partition,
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

			DomainClassInfo storeClass = domainDataDirectory.GetDomainClass(WelraVioDiagram.DomainClassId);
			Debug.Assert(storeClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> derivedClasses = storeClass.AllDescendants;
			if (derivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedClasses)
				{
					Type implClass = derivedClass.ImplementationClass;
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
		/// Attempts to construct an instance of the Moniker representing the <see cref="T:SOLVETRO.WelraVio.WelraVioDiagram"/> class from the current Xml tag being processed.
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
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Debug.Assert(this.derivedClassMonikers != null);

					DomainClassInfo subClass = null;
					if (this.derivedClassMonikers.TryGetValue(tag, out subClass) && subClass != null)
					{
						WelraVioDiagramSerializer serializer = serializationContext.Directory.GetSerializer(subClass.Id) as WelraVioDiagramSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + subClass.Name + "!");
						moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Creates an instance of the Moniker representing the <see cref="T:SOLVETRO.WelraVio.WelraVioDiagram"/> class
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
			if (string.IsNullOrEmpty(guidValue))
			{
				WelraVioSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				Guid guid = new Guid(guidValue);
				guidValue = guid.ToString("D", CultureInfo.CurrentCulture);
				Moniker moniker = new Moniker(new MonikerKey(guidValue, relDomainClassId, WelraVioDiagram.DomainClassId, partition.Store), partition.Store);
				moniker.Location = serializationContext.Location;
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

			DomainClassInfo storeClass = domainDataDirectory.GetDomainClass(WelraVioDiagram.DomainClassId);

			Debug.Assert(storeClass != null, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> derivedClasses = storeClass.AllDescendants;
			if (derivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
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

			string monikerFileId = this.CalculateQualifiedName(serializationContext.Directory, element);

			Debug.Assert(!string.IsNullOrEmpty(monikerFileId));

			writer.WriteStartElement(this.MonikerTagName);
			WelraVioSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerFileId);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes the specified <see cref="T:SOLVETRO.WelraVio.WelraVioDiagram"/> to the specified <see cref="T:Microsoft.VisualStudio.Modeling.SerializationContext"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element</param>
		/// <param name="writer">XmlWriter to write Xml to</param>
		/// <param name="rootElementSettings">Values used by the serializer for a root element, or null if the element is not serialized as a root element</param>
		/// <remarks>
		/// An instance of <see cref="T:SOLVETRO.WelraVio.WelraVioDiagram"/> is serialized along with its properties and nested elements to the specified serialization context.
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

			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			#region Serialize Properties
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			#endregion

			if ((rootElementSettings != null) && !serializationContext.Result.Failed)
			{
				WelraVioSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			#region Serialize any child elements
			if (!serializationContext.Result.Failed)
			{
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

			WelraVioDiagram instance = element as WelraVioDiagram;
			Debug.Assert(instance != null, "Expecting an instance of WelraVioDiagram!");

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

			return string.Empty;
		}
		#endregion
	}
	#endregion	
}

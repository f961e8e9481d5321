using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using SOLVETRO.WelraVio;

namespace SOLVETRO.WelraVio
{
	/// <summary>
	/// XML serializer for domain relationship BoardHasElements.
	/// </summary>
	public partial class BoardHasElementsSerializer : Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer
	{
		#region Constructor
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public BoardHasElementsSerializer()
			: base()
		{
		}

		#endregion
		
		#region XmlTagName

		/// <summary>
		/// Xml tag name.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return @"boardHasElements";
			}
		}
		#endregion

		#region MonikerTagName

		/// <summary>
		/// Xml moniker tag name.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return @"boardHasElementsMoniker";
			}
		}
		#endregion

		#region MonikerAttributeName

		/// <summary>
		/// Name of the Moniker attribute.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return @"Id";
			}
		}
		#endregion

		#region Lookup tables

		private Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		private Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Reset the serializer to its initial state.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		#endregion
		
		#region Read

		/// <summary>
		/// Read the XML element into memory.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element this data should be read into.</param>
		/// <param name="reader">XmlReader to read from.</param>
		public override void Read(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			Microsoft.VisualStudio.Modeling.ModelElement element,
			XmlReader reader
			)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					
					// ExtensionElement
					WelraVioSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					
					// Role player elements for target role Element.
					this.ReadTargetRolePlayer(serializationContext, element, reader);
					// Loop only while the reader still sits on a child element; a failed context,
					// end of file or an end tag stops it, so one bad child cannot make the rest of
					// the element be read as properties.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);
						// If ReadElements returned still positioned on an element, nothing claimed
						// it; it is reported and skipped so the loop always advances and cannot
						// spin on the same node.
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							WelraVioSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// An empty element such as <boardHasElements Id="..."/> has no child to supply
					// the Element role player, so the link would have only one end; it is reported
					// as dangling rather than created half-filled.
					WelraVioSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "BoardHasElements");
				}
			}
			// Runs on every path, including after a failure, so the reader always leaves this
			// element and the caller resumes at its next sibling.
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read child element containing a role player for role Element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element this data should be read into.</param>
		/// <param name="reader">XmlReader to read from.</param>
		protected virtual void ReadTargetRolePlayer(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			Microsoft.VisualStudio.Modeling.ModelElement element,
			XmlReader reader
			)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			
			Microsoft.VisualStudio.Modeling.ModelElement rolePlayer = null;
			Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer playerSerializer = serializationContext.Directory.GetSerializer(global::SOLVETRO.WelraVio.Element.DomainClassId);
			System.Diagnostics.Debug.Assert(playerSerializer != null, "Cannot find serializer for Element!");
			// Children that no Element serializer recognises are reported and skipped one by one;
			// the first one that creates an instance ends the search, so at most one role player
			// is attached per link.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				rolePlayer = playerSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (rolePlayer != null)
				{
					// The role player is attached before its own content is read, so the link's
					// target role is filled even if reading the player's body later fails.
					global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(element as Microsoft.VisualStudio.Modeling.ElementLink, global::SOLVETRO.WelraVio.BoardHasElements.ElementDomainRoleId, rolePlayer);
					
					// The serializer is looked up by the created instance's actual domain class,
					// not by Element, so properties declared on a derived class of Element are
					// read too.
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer specificTypeSerializer = serializationContext.Directory.GetSerializer(rolePlayer.GetDomainClass().Id);
					System.Diagnostics.Debug.Assert(specificTypeSerializer != null, "Cannot find serializer for " + rolePlayer.GetDomainClass().Name + "!");
					specificTypeSerializer.Read(serializationContext, rolePlayer, reader);
					break;
				}
				WelraVioSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
			}
			// Still null when the loop ended without a match: no children, only unrecognised ones,
			// or the context failed first. Any of these leaves the link without a target.
			if (rolePlayer == null)
			{
				WelraVioSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "BoardHasElements");
			}
		}

		/// <summary>
		/// Read an Xml attribute or a child element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element this data should be read into.</param>
		/// <param name="reader">XmlReader to read from.</param>
		protected override void ReadPropertiesFromAttributes(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			Microsoft.VisualStudio.Modeling.ModelElement element,
			XmlReader reader
			)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			
		}

		/// <summary>
		/// Read child nodes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element corresponding to the current Xml element.</param>
		/// <param name="reader">XmlReader to read from.</param>
		protected override void ReadElements(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			Microsoft.VisualStudio.Modeling.ModelElement element,
			XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
			
		}
		#endregion
		
		#region TryCreateInstance

		/// <summary>
		/// Try to create the XML element as a model element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read from.</param>
		/// <param name="partition">Partition.</param>
		/// <returns>ModelElement if successful, otherwise null.</returns>
		public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			XmlReader reader,
			Microsoft.VisualStudio.Modeling.Partition partition
			)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			
			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Try to create the XML element as a link.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read from.</param>
		/// <param name="partition">Partition.</param>
		/// <returns>Link if successful, otherwise null.</returns>
		public override Microsoft.VisualStudio.Modeling.ElementLink TryCreateDerivedInstance(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			XmlReader reader,
			Microsoft.VisualStudio.Modeling.Partition partition
			)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as Microsoft.VisualStudio.Modeling.ElementLink;
		}

		private Microsoft.VisualStudio.Modeling.ModelElement InternalTryCreateInstance(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, 
			XmlReader reader,
			Microsoft.VisualStudio.Modeling.Partition partition,
			bool derivedTypesOnly)
		{
			Microsoft.VisualStudio.Modeling.ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string name = reader.LocalName;
				// The base tag creates BoardHasElements directly; any other tag, or a call that
				// asks for derived types only, goes through the table of derived tag names. A call
				// for derived types only that meets the base tag returns null unless a derived
				// serializer declares that same tag.
				if (!derivedTypesOnly && string.Compare(name, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{	
					// The table is built lazily on first use and cleared by Reset, so derived
					// classes registered after a reset are picked up on the next read.
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					System.Diagnostics.Debug.Assert(this.derivedClasses != null);
					
					// Search all concrete derived types below the base element
					Microsoft.VisualStudio.Modeling.DomainClassInfo classInfo = null;
					// An unknown tag leaves element null; the callers treat null as "not mine",
					// report it and skip.
					if (this.derivedClasses.TryGetValue(name, out classInfo) && classInfo != null)
					{
						BoardHasElementsSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id) as BoardHasElementsSerializer;
						System.Diagnostics.Debug.Assert(serializer != null, "Cannot find serializer for " + classInfo.Name + "!");
						element = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}
		#endregion

		#region CreateInstance
		/// <summary>
		/// Create an element using one of the derived element tags.
		/// If the parser encounters the base element type in an Xml file,
		/// it is then necessary to check which of the derived element
		/// tags is next.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read from.</param>
		/// <param name="partition">Partition.</param>
		/// <returns>The created element.</returns>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			XmlReader reader,
			Microsoft.VisualStudio.Modeling.Partition partition
			) {
			string attributeValue = reader.GetAttribute(@"Id");
			Guid elementId = Guid.Empty;
			Microsoft.VisualStudio.Modeling.ModelElement element = null;
			try {
				// A missing or empty Id is not fatal: a fresh Guid is generated and a warning
				// recorded, so the link loads but gets a different identity on each load until the
				// file is saved again.
				if (string.IsNullOrEmpty(attributeValue))
				{
					// Create a new id for an empty attribute
					elementId = Guid.NewGuid();
					WelraVioSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, elementId);
				}
				else 
				{
					// Accepts any format the Guid string constructor takes; text that is not a
					// Guid raises FormatException, which the catch blocks below report before
					// returning null.
					elementId = new Guid(attributeValue);
				}
				// Both ends start as placeholders; the Element end is filled later by
				// ReadTargetRolePlayer. The Id is set through the property assignment so monikers
				// elsewhere in the file resolve to this exact link.
				element = new BoardHasElements(partition, new Microsoft.VisualStudio.Modeling.RoleAssignment[] { Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(global::SOLVETRO.WelraVio.BoardHasElements.BoardDomainRoleId), Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(global::SOLVETRO.WelraVio.BoardHasElements.ElementDomainRoleId) }, new Microsoft.VisualStudio.Modeling.PropertyAssignment[] { new Microsoft.VisualStudio.Modeling.PropertyAssignment(Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, elementId)});
			}
			catch (ArgumentNullException)
			{
				// Each catch reports the same invalid-value message and returns null, so callers
				// see a rejected element and not an exception.
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, @"Id", typeof(Guid), attributeValue);
				element = null;
			}
			catch (FormatException)
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, @"Id", typeof(Guid), attributeValue);
				element = null;
			}
			catch (OverflowException)
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, @"Id", typeof(Guid), attributeValue);
				element = null;
			}
			return element;
		}

		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			System.Diagnostics.Debug.Assert(this.derivedClasses == null);
			// Tag lookup is culture-sensitive, matching the CurrentCulture comparison used in
			// InternalTryCreateInstance; a tag differing only in case does not match.
			this.derivedClasses = new Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(StringComparer.CurrentCulture);
			
			// Find DomainClassInfo for base domain class BoardHasElements.
			Microsoft.VisualStudio.Modeling.DomainClassInfo boardHasElementsDomainClass = domainDataDirectory.GetDomainClass(global::SOLVETRO.WelraVio.BoardHasElements.DomainClassId);
			System.Diagnostics.Debug.Assert(null != boardHasElementsDomainClass, "Cannot find DomainClassInfo for ModelRoot!");
			
			// Construct the lookup table.
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDescendants = boardHasElementsDomainClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo classInfo in allDescendants)
				{
					// Skip abstract classes.
					Type implementationClass = classInfo.ImplementationClass;
					// Abstract classes cannot be instantiated, so their tags are left out and such
					// an element is reported as unexpected.
					if (!implementationClass.IsAbstract)
					{
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id);
						if (serializer != null)
						{
							// Skip the Xml tag name for top-level element.
							string xmlTagName = serializer.XmlTagName;
							// Serializers with no tag name are skipped so that an empty key never
							// enters the table.
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								// Two derived classes sharing a tag would make Add throw; the
								// assert flags this earlier in debug builds.
								System.Diagnostics.Debug.Assert(!this.derivedClasses.ContainsKey(xmlTagName));
								this.derivedClasses.Add(xmlTagName, classInfo);
							}
						}
					}
				}
			}
		}
		#endregion
		
		#region TryCreateMonikerInstance

		/// <summary>
		/// Try to create the XML element as a model element moniker.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read from.</param>
		/// <param name="sourceRolePlayer">Role player on the other side of the link.</param>
		/// <param name="relDomainClassId">Domain class Id of link (required by Regional/Deep).</param>
		/// <param name="partition">Partition.</param>
		/// <returns>Element moniker if successful, otherwise null.</returns>
		public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			XmlReader reader,
			Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer,
			Guid relDomainClassId,
			Microsoft.VisualStudio.Modeling.Partition partition
			)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			System.Diagnostics.Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");
			
			Microsoft.VisualStudio.Modeling.Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string name = reader.LocalName;
				// Matches this link's own moniker tag first; derived moniker tags are resolved
				// through a separate lazily built table.
				if (string.Compare(name, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					System.Diagnostics.Debug.Assert(this.derivedClassMonikers != null);
					
					// Search all concrete derived types below the base element
					Microsoft.VisualStudio.Modeling.DomainClassInfo classInfo = null;
					if (this.derivedClassMonikers.TryGetValue(name, out classInfo) && classInfo != null)
					{
						BoardHasElementsSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id) as BoardHasElementsSerializer;
						System.Diagnostics.Debug.Assert(serializer != null, "Cannot find serializer for " + classInfo.Name + "!");
						moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}
		#endregion
		
		#region CreateMonikerInstance

		/// <summary>
		/// Create a model element moniker using one of the derived element tags.
		/// If the parser encounters the base element type in an Xml file, it is
		/// then necessary to check which one of the derived element tags is next.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read from.</param>
		/// <param name="sourceRolePlayer">Role player on the other side of the link.</param>
		/// <param name="relDomainClassId">Domain class Id of link (required by Regional/Deep).</param>
		/// <param name="partition">Partition.</param>
		/// <returns>The created element moniker instance.</returns>
		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			XmlReader reader,
			Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer,
			Guid relDomainClassId,
			Microsoft.VisualStudio.Modeling.Partition partition
			)
		{
			string monikerValue = WelraVioSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// An empty reference is reported and yields null, so no moniker with an empty key is
			// ever created.
			if (string.IsNullOrEmpty(monikerValue))
			{
				WelraVioSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try {
				Guid monikerGuid = new Guid(monikerValue);
				// Only translate to Guid formatting style
				monikerValue = monikerGuid.ToString("D", CultureInfo.CurrentCulture);
				// The key combines the Id with both the relationship class passed in and this
				// link's class, so the same Guid under another relationship does not resolve to
				// this link.
				global::Microsoft.VisualStudio.Modeling.Moniker moniker = new Microsoft.VisualStudio.Modeling.Moniker(new Microsoft.VisualStudio.Modeling.MonikerKey(monikerValue, relDomainClassId, global::SOLVETRO.WelraVio.BoardHasElements.DomainClassId, partition.Store), partition.Store);
				moniker.Location = serializationContext.Location;
				global::System.Xml.IXmlLineInfo xmlLine = reader as global::System.Xml.IXmlLineInfo;
				// Line and column are copied only when the reader tracks them, so an unresolved
				// reference can be reported at its place in the file.
				if (xmlLine != null) {
					moniker.Line = xmlLine.LineNumber;
					moniker.Column = xmlLine.LinePosition;
				}
				return moniker;
			}
			catch (FormatException)
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(global::System.Guid), monikerValue);
				return null;
			}
			catch (OverflowException)
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(global::System.Guid), monikerValue);
				return null;
			}
		}

		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			System.Diagnostics.Debug.Assert(this.derivedClassMonikers == null);
			this.derivedClassMonikers = new Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(StringComparer.CurrentCulture);
			
			// Find DomainClassInfo for base domain class BoardHasElements.
			Microsoft.VisualStudio.Modeling.DomainClassInfo boardHasElementsDomainClass = domainDataDirectory.GetDomainClass(global::SOLVETRO.WelraVio.BoardHasElements.DomainClassId);
			System.Diagnostics.Debug.Assert(null != boardHasElementsDomainClass, "Cannot find DomainClassInfo for ModelRoot!");
			
			// Construct the lookup table.
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDescendants = boardHasElementsDomainClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo classInfo in allDescendants)
				{
					// Unlike the instance table, abstract classes are kept here, since a moniker
					// names an existing element and creates nothing.
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id);
					if (serializer != null)
					{
						// Skip the Xml tag name for top-level element.
						string monikerTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							System.Diagnostics.Debug.Assert(!this.derivedClassMonikers.ContainsKey(monikerTagName));
							this.derivedClassMonikers.Add(monikerTagName, classInfo);
						}
					}
				}
			}
		}
		#endregion
		
		#region Write

		/// <summary>
		/// Write a model element moniker into an Xml element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element moniker to write.</param>
		/// <param name="writer">XmlWriter to write to.</param>
		/// <param name="sourceRolePlayer">Source role player for the parent element.</param>
		/// <param name="relSerializer">Serializer for the link that owns this element.</param>
		public override void WriteMoniker(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			Microsoft.VisualStudio.Modeling.ModelElement element,
			XmlWriter writer,
			Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer,
			Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer
			)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");
			System.Diagnostics.Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			System.Diagnostics.Debug.Assert(relSerializer != null);
			if (relSerializer == null) throw new ArgumentNullException("relSerializer");
			
			string monikerString = this.CalculateQualifiedName(serializationContext.Directory, element);
			// The moniker is the link's Id in "D" form, so it is never empty for a created link;
			// an empty value would write a reference that reading rejects as missing.
			System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(monikerString));
			writer.WriteStartElement(this.MonikerTagName);
			WelraVioSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerString);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write a model element into an Xml element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to write.</param>
		/// <param name="writer">XmlWriter to write to.</param>
		/// <param name="rootElementSettings">Settings used when this element is serialized as a root element. Pass null if this is not a root element</param>
		public override void Write(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			Microsoft.VisualStudio.Modeling.ModelElement element,
			XmlWriter writer,
			Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings
			)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");
			
			// A namespace is written only for a root element with a target namespace; nested links
			// inherit the namespace from their parent element.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			
			// The Id is always written, matching SerializesId, so monikers elsewhere can refer to
			// this link.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			
			// Extensions are written only for a root element, and only when nothing has failed so
			// far.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// ExtensionElement
				WelraVioSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			global::SOLVETRO.WelraVio.BoardHasElements link = element as global::SOLVETRO.WelraVio.BoardHasElements;
			System.Diagnostics.Debug.Assert(link != null, "Expecting an instance of BoardHasElements!");
			
			// Only the Element end is written inside the link; the Board end is the element that
			// contains this XML, so writing it again would duplicate it.
			Microsoft.VisualStudio.Modeling.ModelElement rolePlayer = link.Element;
			Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer specificTypeSerializer = serializationContext.Directory.GetSerializer(rolePlayer.GetDomainClass().Id);
			System.Diagnostics.Debug.Assert(specificTypeSerializer != null, "Cannot find serializer for " + rolePlayer.GetDomainClass().Name + "!");
			// The role player is written by the serializer for its actual class, which mirrors how
			// Read picks the serializer after creating the instance.
			specificTypeSerializer.Write(serializationContext, rolePlayer, writer);
			// Once a failure is recorded, later children are not written, but the end tag below is
			// still written so the document stays well formed.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write properties out as Xml attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element instance.</param>
		/// <param name="writer">XmlWriter to write to.</param>
		protected override void WritePropertiesAsAttributes(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			Microsoft.VisualStudio.Modeling.ModelElement element,
			XmlWriter writer
			)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}

		/// <summary>
		/// Write elements owned by this element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element instance.</param>
		/// <param name="writer">XmlWriter to write to.</param>
		protected override void WriteElements(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			Microsoft.VisualStudio.Modeling.ModelElement element,
			XmlWriter writer
			)
		{
			base.WriteElements(serializationContext, element, writer);
		}

		#endregion
		#region XML Moniker

		/// <summary>
		/// Calculate a moniker for the specified model element.
		/// Only supports using the model element's identifier.
		/// </summary>
		/// <param name="directory">Xml serializer directory.</param>
		/// <param name="element">Model element instance.</param>
		/// <returns>Unqualified moniker string.</returns>
		public override string CalculateQualifiedName(
			Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory,
			Microsoft.VisualStudio.Modeling.ModelElement element
			) {
			System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			
			global::SOLVETRO.WelraVio.BoardHasElements link = element as global::SOLVETRO.WelraVio.BoardHasElements;
			System.Diagnostics.Debug.Assert(link != null, "Expecting an instance of BoardHasElements!");
			
			// The same "D" format used when reading, so written monikers resolve on the next load.
			return link.Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Return the qualifier for the XML moniker.
		/// </summary>
		/// <param name="directory">Xml serializer directory.</param>
		/// <param name="element">Model element instance.</param>
		/// <returns>Moniker qualifier (must be an XML attribute)</returns>
		public override string GetMonikerQualifier(
			Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory,
			Microsoft.VisualStudio.Modeling.ModelElement element
			) {
			System.Diagnostics.Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			// There is no qualifier; the bare Id alone identifies the link.
			return string.Empty;
		}
		#endregion
		
		#region Serializer behavior (links)
		/// <summary>
		/// SerializesId property declared in the DomainRelationshipXmlSerializer base class.
		/// Declares whether this serializer serializes Ids.
		/// </summary>
		public override bool SerializesId
		{
			// Must agree with Write, which always emits Id, and with CreateInstance, which reads
			// it back.
			get { return true; }
		}

		/// <summary>
		/// UsesFullForm property declared in the DomainRelationshipXmlSerializer base class.
		/// Declares whether this serializer serializes relationships using the full form (relationship + roleplayer).
		/// </summary>
		public override bool UsesFullForm
		{
			// Full form means the link element wraps its role player, which is the layout Read
			// expects: the target element as a child of the link tag.
			get { return true; }
		}
		#endregion
	}
}

namespace SOLVETRO.WelraVio
{
	using System;
	using System.Diagnostics;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Validation;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	/// <summary>
	/// An Xml Serializer for Board.
	/// </summary>
	public class BoardSerializer : DomainClassXmlSerializer
	{
		#region Constructor, Reset.
		/// <summary>
		/// Creates an instance of BoardSerializer.
		/// </summary>
		public BoardSerializer()
		{
		}

		/// <summary>
		/// Resets the serializer.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing both caches forces them to be rebuilt on the next lookup. They may hold
			// DomainClassInfo instances from a different store.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion
		
		#region XmlTagName, MonikerTagName, MonikerAttributeName Properties.
		/// <summary>
		/// The XML tag name to which Board is serialized.
		/// </summary>
        public override string XmlTagName
        {
            [DebuggerStepThrough]
            get { return "board"; }
        }

		/// <summary>
		/// The moniker tag name to which Board is serialized.
		/// </summary>
        public override string MonikerTagName
        {
            [DebuggerStepThrough]
            get { return "boardMoniker"; }
        }

		/// <summary>
		/// The name of the id attribute for the moniker.
		/// </summary>
        public override string MonikerAttributeName
        {
            [DebuggerStepThrough]
            get { return "Id"; }
        }
		#endregion
  
		#region Read, ReadPropertiesFromAttributes, ReadElements
		/// <summary>
		/// See <see cref="DomainClassXmlSerializer.Read"/>.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			Debug.Assert(element != null);
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			Debug.Assert(reader != null);
			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}

			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// read all the child elements

				// move to the next element
				SerializationUtilities.SkipToFirstChild(reader);

				// Extensions are read before the known child elements, so they must sit first
				// among the children in the file. Moving this call below the loop would make them
				// look like unexpected elements.
				WelraVioSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				// Each pass hands the current child to ReadElements. If the reader is still on an
				// element afterwards, nothing recognized it, so it is reported and skipped. The
				// loop then goes on with the next sibling instead of giving up on the rest.
				while (!serializationContext.Result.Failed && !reader.EOF && (XmlNodeType.Element == reader.NodeType))
				{
					// Read the next element.
					this.ReadElements(serializationContext, element, reader);
					
					// Unrecognized Xml element.  Be sure this is the end of the loop.
					if (!serializationContext.Result.Failed && (!reader.EOF && (XmlNodeType.Element == reader.NodeType)))
					{
						// Error: Unexpected xml element
						WelraVioSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						// skip to the end
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// This Skip runs on every path, including after a failure, so the caller's reader
			// always ends up past this element's end tag. Without it, the caller would see this
			// element's closing node and stop reading its own children early.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// See <see cref="DomainClassXmlSerializer.ReadPropertiesFromAttributes"/>.
		/// </summary>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			Board domainElement = element as Board;
			Debug.Assert(null != domainElement, "Expecting an instance of Board");
			
			if (!serializationContext.Result.Failed)
			{	// read attribute Board.Name
				// Each attribute is read only while the context has not failed. A missing
				// attribute returns null and leaves the property unchanged.
				string valueAsString = WelraVioSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "name");
				if (null != valueAsString)
				{
					string value;
					if ( SerializationUtilities.TryGetValue<String>(serializationContext, valueAsString, out value) )
					{
						domainElement.Name = value;
					}
					else
					{	// Error: Invalid value for attribute.  Ignore.
						// An unparsable value is reported and ignored, and reading goes on with
						// the next attribute.
						WelraVioSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "name", typeof(String), valueAsString);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{	// read attribute Board.Implements
				string valueAsString = WelraVioSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "implements");
				if (null != valueAsString)
				{
					string value;
					if ( SerializationUtilities.TryGetValue<String>(serializationContext, valueAsString, out value) )
					{
						domainElement.Implements = value;
					}
					else
					{	// Error: Invalid value for attribute.  Ignore.
						WelraVioSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "implements", typeof(String), valueAsString);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{	// read attribute Board.Usings
				string valueAsString = WelraVioSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "usings");
				if (null != valueAsString)
				{
					string value;
					if ( SerializationUtilities.TryGetValue<String>(serializationContext, valueAsString, out value) )
					{
						domainElement.Usings = value;
					}
					else
					{	// Error: Invalid value for attribute.  Ignore.
						WelraVioSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "usings", typeof(String), valueAsString);
					}
				}
			}
		}

		/// <summary>
		/// See <see cref="DomainClassXmlSerializer.ReadElements"/>.
		/// </summary>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
			
			Board domainElement = element as Board;
			Debug.Assert(null != domainElement, "Expecting an instance of Board!");
			if (!serializationContext.Result.Failed && !reader.EOF && (XmlNodeType.Element == reader.NodeType))
			{
				ReadChildElements(serializationContext, domainElement, reader);
			}
		}

		private static void ReadChildElements(SerializationContext serializationContext, Board element, XmlReader reader)
		{
			if (!serializationContext.Result.Failed && !reader.EOF && (XmlNodeType.Element == reader.NodeType))
			{	// A child element (which parses to the embedded element of Board)
				// Only the "element" wrapper is consumed here. Any other tag is left on the
				// reader, and Read then reports it as unexpected.
				if (String.Compare(reader.LocalName, "element", StringComparison.CurrentCulture) == 0)
				{	// short form for "element"
					// move to next level
					if (reader.IsEmptyElement)
					{	// skip empty element; move to the next element.
						// An empty "<element/>" holds no links, so it is only stepped over.
						// Calling SkipToFirstChild on an empty element would move past the
						// parent's content.
						SerializationUtilities.Skip(reader);	// skip the current node
					}
					else
					{
						SerializationUtilities.SkipToFirstChild(reader);

						// SkipToFirstChild positions the reader on the first link before the loop.
						// The Skip after the loop then closes the wrapper.
						ReadBoardHasElementsInstances(serializationContext, element, reader);

						// close the xml element, moving to the next element.
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}
		
		private static void ReadBoardHasElementsInstances(SerializationContext serializationContext, Board element, XmlReader reader)
		{
			// Read the inline relationships.
			while (!serializationContext.Result.Failed && !reader.EOF && (XmlNodeType.Element == reader.NodeType))
			{
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(BoardHasElements.DomainClassId);
				Debug.Assert(serializer != null, "Cannot find serializer for BoardHasElements!");
				// TryCreateInstance returns null when the tag is not this relationship or one of
				// its derived classes. The code then tries the short form below.
				BoardHasElements link = serializer.TryCreateInstance(serializationContext, reader, element.Partition) as BoardHasElements;
				if (null != link)
				{
                    // The Board role is set before the link's own Read runs, so the link already
                    // has its source when it reads the embedded element.
                    DomainRoleInfo.SetRolePlayer(link, BoardHasElements.BoardDomainRoleId, element);
					// The serializer is looked up again by the link's actual class.
					// TryCreateInstance may have created a derived relationship whose serializer
					// reads extra content.
					serializer = serializationContext.Directory.GetSerializer(link.GetDomainClass().Id);
					Debug.Assert(serializer != null, "Cannot find serializer for " + link.GetDomainClass().Name + "!");
					serializer.Read(serializationContext, link, reader);
				}
				else
				{
					serializer = serializationContext.Directory.GetSerializer(Element.DomainClassId);
					Debug.Assert(serializer != null, "Cannot find serializer for Element!");
					Element embedded = serializer.TryCreateInstance(serializationContext, reader, element.Partition) as Element;
					if (null != embedded)
					{
						// Warning: expecting relationship, but going directly to embedded element.
						WelraVioSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(BoardHasElements));
						// This is the tolerated short form: an Element written directly inside
						// "element" without a relationship wrapper. A warning is issued, the
						// element is attached through the Board's Element collection, and then it
						// is read as usual.
						element.Element.Add(embedded);
						serializer = serializationContext.Directory.GetSerializer(embedded.GetDomainClass().Id);
						Debug.Assert(serializer != null, "Cannot find serializer for " + embedded.GetDomainClass().Name + "!");
						serializer.Read(serializationContext, embedded, reader);
					}
					else
					{	// skip past ignored type, we're going
						// directly to the embedded element here.
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}
		#endregion
		
		#region TryCreateInstance, CreateInstance
		/// <summary>
		/// Creates an element instance of type Board.
		/// </summary>
		/// <param name="serializationContext">Serialization context used during deserialization.</param>
		/// <param name="reader">The current XmlReader.</param>
		/// <param name="partition">The partition in which the element is to be created.</param>
		/// <returns>The instance of the new element if successful, otherwise null.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			Debug.Assert(reader != null);
			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}
			Debug.Assert(partition != null);
			if (null == partition)
			{
				throw new ArgumentNullException("partition");
			}
			
			ModelElement result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (XmlNodeType.Element == reader.NodeType))
			{
				string tagName = reader.LocalName;

				if (String.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{	// this is an instance of the target class corresponding to _this_ serializer
					result = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The lookup table is built lazily, once per serializer instance, and kept
					// until Reset. This means it reflects the domain model and serializer
					// directory that were present at first use.
					if (this.derivedClasses == null)
					{	// no cached information; construct a lookup table
						// which maps an XmlTagName to a DomainClassInfo.
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					// check to see whether the element name is in our lookup table.
					Debug.Assert(this.derivedClasses != null);
					DomainClassInfo targetClass = null;
					if (this.derivedClasses.TryGetValue(tagName, out targetClass) && targetClass != null)
					{
						// A derived tag only resolves if that class's serializer is itself a
						// BoardSerializer. CreateInstance is protected, so it can only be called
						// here through this type.
						BoardSerializer derivedSerializer = serializationContext.Directory.GetSerializer(targetClass.Id) as BoardSerializer;
						Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + targetClass.Name + "!");
						result = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return result;
		}

		#region CreateInstance Support

		/// <summary>
		/// Callback for CreateInstance.
		/// </summary>
		/// <param name="serializationContext">Serialization context used during deserialization.</param>
		/// <param name="reader">The current XmlReader.</param>
		/// <param name="partition">The partition in which the element is to be created.</param>
		/// <returns>An element of type Board</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// A missing or empty "Id" is not an error. A new Guid is generated and a warning is
			// issued, so the element still loads with a fresh identity. An "Id" that is present
			// but malformed gives an error, and no element is created.
			string id = reader.GetAttribute("Id");
			Guid domainElementId;

			ModelElement element;
			try
			{
				if (String.IsNullOrEmpty(id))
				{
					// provide a reasonable default for the element id.
					domainElementId = Guid.NewGuid();
					// warning: missing required attribute "Id"
					WelraVioSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, domainElementId);
				}
				else
				{
					// The Guid constructor accepts several textual forms, such as 32 hex digits
					// with or without hyphens or braces. Any other form throws FormatException or
					// OverflowException, and the handlers below turn these into an
					// InvalidPropertyValue message with a null result.
					domainElementId = new Guid(id);
				}
				
				element = new Board(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, domainElementId));
			}
			catch (System.ArgumentNullException) // one or more arguments are null
			{	// Error: unexpected property value
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
				element = null;
			}
			catch (System.FormatException) // ill-formatted Guid
			{	// Error: unexpected property value
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
				element = null;
			}
			catch (System.OverflowException)
			{	// Error: unexpected property value
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
				element = null;
			}

			// A null result tells the caller that no element was created. The reason has already
			// been reported to the context.
			return element;
		}

		/// <summary>
		/// Lookup table from XmlTagName to the DomainClassInfo of derived classes.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClasses == null);
			// The comparer uses the current culture, which matches the String.Compare used on the
			// tag name in TryCreateInstance. Both comparisons must agree or a tag could match in
			// one place and not the other.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// use the DomainModel to determine all allowed derived classes
			// instead of going through all serializers and checking what
			// XmlTagName they return;  as a result,
			// serializers where the "TryCreateInstance" method has been
			// overridden _can't_ be supported.
			DomainClassInfo targetClass = domainDataDirectory.GetDomainClass(Board.DomainClassId);
			Debug.Assert(targetClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			// Get all possible derived classes
			ReadOnlyCollection<DomainClassInfo> allDescendants = targetClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo derivedClass in allDescendants)
				{
					Type implType = derivedClass.ImplementationClass;	// Implementation Class
					// NOTE:  It should not matter whether the type is abstract
					// NOTE:  or not (since we're not using that to determine
					// NOTE:  whether a instance of that type may be serialized)
					if (!implType.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (serializer != null)
						{
							string derivedXmlTag = serializer.XmlTagName;
							// A serializer with a null or empty tag name cannot be matched by any
							// XML element, so it is not added.
							if (!String.IsNullOrEmpty(derivedXmlTag))
				            {
				            	Debug.Assert(!this.derivedClasses.ContainsKey(derivedXmlTag));
               	               	// Dictionary.Add throws ArgumentException if two non-abstract
               	               	// descendants share an XmlTagName. In debug builds the assert
               	               	// reports it first.
               	               	this.derivedClasses.Add(derivedXmlTag, derivedClass);
				            }
						}
					}
					else
					{
						// NOTE:  It should not matter whether the type is abstract
						// NOTE:  or not (since we're not using that to determine
						// NOTE:  whether a instance of that type may be serialized)
					}
				}
			}
		}
		#endregion
		#endregion

		#region TryCreateMonikerInstance, CreateMonikerInstance (for Board)
		/// <summary>
		/// Creates a Moniker instance of type Board.
		/// </summary>
		/// <param name="serializationContext">Serialization context used during deserialization.</param>
		/// <param name="reader">The current XmlReader.</param>
		/// <param name="sourceRolePlayer">
		/// The source element of the relationship on which the moniker is being deserialized;
		/// the source element is never null.
		/// </param>
		/// <param name="relDomainClassId">Relationship Id that this moniker exists in.</param>
		/// <param name="partition">The partition in which the moniker is to be created.</param>
		/// <returns>The instance of the new moniker if successful, otherwise null.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			Debug.Assert(reader != null);
			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}
			Debug.Assert(sourceRolePlayer != null);
			if (null == sourceRolePlayer)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			Debug.Assert(partition != null);
			if (null == partition)
			{
				throw new ArgumentNullException("partition");
			}
			
			Moniker result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (XmlNodeType.Element == reader.NodeType))
			{	// check tag name to see whether this is an instance of this serializer's domain class (or some descendant thereof)
				string tagName = reader.LocalName;
				// Moniker tags are matched against MonikerTagName ("boardMoniker"), not
				// XmlTagName. They are a separate table from the element tags.
				if (String.Compare(tagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					result = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// read content, check to see whether it is an instance of some descendants
					if (this.derivedClassMonikers == null)
					{	// no cached information; construct a lookup table
						// which maps an XmlTagName to a DomainClassInfo
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					// check to see whether the element name is in our lookup table.
					Debug.Assert(this.derivedClassMonikers != null);
					DomainClassInfo targetClass = null;
					if (this.derivedClassMonikers.TryGetValue(tagName, out targetClass) && targetClass != null)
					{
						BoardSerializer derivedSerializer = serializationContext.Directory.GetSerializer(targetClass.Id) as BoardSerializer;
						Debug.Assert(derivedSerializer != null, "Cannot find serializer for " + targetClass.Name + "!");
						result = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Callback for CreateMonikerInstance.
		/// </summary>
		/// <param name="serializationContext">Serialization context used during deserialization.</param>
		/// <param name="reader">The current XmlReader.</param>
		/// <param name="sourceRolePlayer">The source element of the relationship on which the moniker is being deserialized.</param>
		/// <param name="relDomainClassId">Relationship Id that this moniker exists in.</param>
		/// <param name="partition">The partition in which the moniker is to be created.</param>
		/// <returns>An element of type Moniker</returns>
		/// <devdoc>Callback for CreateMonikerInstance</devdoc>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The id is read from the attribute named by MonikerAttributeName ("Id"), through the
			// helper, so the helper sees the source role player.
			string id = WelraVioSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A missing id yields a null moniker together with a MissingMoniker message. No
			// placeholder reference is made.
			if (String.IsNullOrEmpty(id))
			{	// report an error (unless on recognizes it as empty xml element; those are reported as ""/null).
				WelraVioSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			else
			{
				try
				{
					Guid value = new Guid(id);
					// The Guid is rewritten in "D" format so that moniker keys match the ids
					// written by CalculateQualifiedName. For example, a value written with braces
					// or without hyphens becomes the 36-character lowercase hyphenated form, the
					// same text the target element's "Id" produces.
					id = value.ToString("D", CultureInfo.CurrentCulture);

					// The moniker key combines the id, the relationship and Board's class id.
					// Resolution against the store happens later, after the whole file is read.
					Moniker moniker = new Moniker(new MonikerKey(id, relDomainClassId, Board.DomainClassId, partition.Store), partition.Store);
					moniker.Location = serializationContext.Location;
					// The line and column are recorded only when the reader tracks positions. They
					// let later resolution errors point at this reference in the file.
					IXmlLineInfo lineInfo = reader as IXmlLineInfo;
					if (null != lineInfo)
					{
						moniker.Line = lineInfo.LineNumber;
						moniker.Column = lineInfo.LinePosition;
					}
					return moniker;
				}
				catch (System.FormatException) // ill-formatted Guid
				{	// Error: unexpected property value
					WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), id);
					return null;
				}
				catch (System.OverflowException)
				{	// Error: unexpected property value
					WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), id);
					return null;
				}
			}
        }

		/// <summary>
		/// Lookup table from MonikerTagName to the DomainClassInfo of derived classes.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClassMonikers == null);
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// use the DomainModel to determine all allowed derived classes
			// instead of going through all serializers and checking what
			// MonikerTagName they return;  as a result,
			// serializers where the "TryCreateMonikerInstance" method has been
			// overridden _can't_ be supported.
			DomainClassInfo targetClass = domainDataDirectory.GetDomainClass(Board.DomainClassId);
			Debug.Assert(targetClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			// Get all possible derived classes
			ReadOnlyCollection<DomainClassInfo> allDescendants = targetClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo derivedClass in allDescendants)
				{
					// Unlike the element table, this one includes abstract descendants. A moniker
					// only refers to an existing element and never creates one.
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (serializer != null)
					{
						string derivedMonikerTag = serializer.MonikerTagName;
						if (!String.IsNullOrEmpty(derivedMonikerTag))
			            {
			            	Debug.Assert(!this.derivedClassMonikers.ContainsKey(derivedMonikerTag));
               	            this.derivedClassMonikers.Add(derivedMonikerTag, derivedClass);
			            }
					}
				}
			}
		}
		#endregion
		
		#region WriteMoniker
		/// <summary>
		/// See <see cref="DomainClassXmlSerializer.WriteMoniker"/>.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			Debug.Assert(serializationContext != null);
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			Debug.Assert(element != null);
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			Debug.Assert(writer != null);
			if (null == writer)
			{
				throw new ArgumentNullException("writer");
			}
			Debug.Assert(sourceRolePlayer != null);
			if (null == sourceRolePlayer)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			Debug.Assert(relSerializer != null);
			if (null == relSerializer)
			{
				throw new ArgumentNullException("relSerializer");
			}

			// The moniker's value is the Board's Id in "D" form. Since GetMonikerQualifier returns
			// an empty string, no prefix is added, and CreateMonikerInstance can parse the value
			// straight back into a Guid.
			string value = CalculateQualifiedName(serializationContext.Directory, element);
			Debug.Assert(!String.IsNullOrEmpty(value));
			
			writer.WriteStartElement(this.MonikerTagName);
			WelraVioSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, value);
			writer.WriteEndElement();
		}
		#endregion
		
		#region Write, WritePropertiesAsAttributes, WriteElements
		/// <summary>
		/// See <see cref="DomainClassXmlSerializer.Write"/>.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(serializationContext != null);
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			Debug.Assert(element != null);
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			Debug.Assert(writer != null);
			if (null == writer)
			{
				throw new ArgumentNullException("writer");
			}

            // Add the tag name (taking care for namespaces)
            if ((rootElementSettings != null) && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
            {
                // A namespaced start tag and the domain model namespace declarations are written
                // only when a target namespace is supplied. Otherwise the element carries no
                // namespace.
                writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
                SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
            }
            else
            {
    			writer.WriteStartElement(this.XmlTagName);
            }
			
			if ( (null != rootElementSettings) && (rootElementSettings.Version != null))
			{	// added dsl version if applicable
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			
			// Write the Id as an attribute
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			
			// Write Properties
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only when root settings are supplied. The position right
			// after the attributes and before the children mirrors Read, which reads extensions
			// before the child elements.
			if ( (null != rootElementSettings) && (!serializationContext.Result.Failed) )
			{
				WelraVioSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// Write elements (including non-embedded model elements - those get moved to the end by library code)
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// See <see cref="DomainClassXmlSerializer.WritePropertiesAsAttributes"/>.
		/// </summary>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			
			Board domainElement = element as Board;
			Debug.Assert(null != domainElement, "Expecting an instance of Board");
			
			String value;

			if (!serializationContext.Result.Failed)
			{	// write attribute Board.Name
				value = domainElement.Name;
				if (!serializationContext.Result.Failed)
				{
					// A null or empty value writes no attribute. On reading, an absent attribute
					// leaves the property at its default, so an empty string does not round-trip
					// as an explicit value.
					if (!String.IsNullOrEmpty(value))
						WelraVioSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "name", value);
				}
			}
			if (!serializationContext.Result.Failed)
			{	// write attribute Board.Implements
				value = domainElement.Implements;
				if (!serializationContext.Result.Failed)
				{
					if (!String.IsNullOrEmpty(value))
						WelraVioSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "implements", value);
				}
			}
			if (!serializationContext.Result.Failed)
			{	// write attribute Board.Usings
				value = domainElement.Usings;
				if (!serializationContext.Result.Failed)
				{
					if (!String.IsNullOrEmpty(value))
						WelraVioSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "usings", value);
				}
			}
		}
		
		/// <summary>
		/// See <see cref="DomainClassXmlSerializer.WriteElements"/>.
		/// </summary>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			
			Board domainElement = element as Board;
			Debug.Assert(null != domainElement, "Expecting an instance of Board!");
			if (!serializationContext.Result.Failed)
				WriteChildElements(serializationContext, domainElement, writer);
		}
		
		private static void WriteChildElements(SerializationContext serializationContext, Board element, XmlWriter writer)
		{	// get all instances of relationship BoardHasElements for which element is a source (i.e., use source's serializer)
			ReadOnlyCollection<BoardHasElements> relationships = BoardHasElements.GetLinksToElement(element);
			// No "element" wrapper is written when there are no links. Read treats a missing
			// wrapper the same as an empty one.
			if (!serializationContext.Result.Failed && relationships.Count > 0)
			{	// there are child links.
				// write the element for aggregation.
				writer.WriteStartElement("element");
				// write each relationship in a separate element
				foreach (BoardHasElements link in relationships)
				{
					// Writing stops at the first failure, but the wrapper element is still closed
					// below so the XML stays well formed.
					if (serializationContext.Result.Failed)
					{
						break;
					}
					DomainClassXmlSerializer linkSerializer = serializationContext.Directory.GetSerializer(link.GetDomainClass().Id);
					Debug.Assert(linkSerializer != null, "Cannot find serializer for " + link.GetDomainClass().Name + "!");
					// Each link is written by the serializer for its runtime class, so derived
					// relationships write their own tags and content.
					linkSerializer.Write(serializationContext, link, writer);
				}
				writer.WriteEndElement();
			}
		}
		#endregion

		#region UU support: CalculateQualifiedName, GetMonikerQualifier
        /// <summary>
        /// Calculate the Id postfix for an element being serialized
        /// </summary>
        /// <param name="directory">Directory of domain serializers.</param>
        /// <param name="element">The element to serialize</param>
        /// <returns>Id postfix</returns>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            Debug.Assert(directory != null);
            if (null == directory)
            {
                throw new ArgumentNullException("directory");
            }
            Debug.Assert(element != null);
            if (null == element)
            {
                throw new ArgumentNullException("element");
            }
	
            Board domainElement = element as Board;
            Debug.Assert(null != domainElement, "Expecting an instance of Board!");
            // The result is used as the moniker value in WriteMoniker. The "D" format must match
            // what CreateMonikerInstance normalizes to, or references would fail to resolve.
            return domainElement.Id.ToString("D", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Get the prefix to use for embedding moniker reference for the given element
        /// </summary>
        /// <param name="directory">Directory of domain serializers.</param>
        /// <param name="element">The element to serialize</param>
        /// <returns>Moniker qualifier</returns>
        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            Debug.Assert(directory != null);
            if (null == directory)
            {
                throw new ArgumentNullException("directory");
            }
            Debug.Assert(element != null);
            if (null == element)
            {
                throw new ArgumentNullException("element");
            }
            // Board ids are Guids and unique on their own, so references need no qualifying
            // prefix.
            return String.Empty;
        }
		#endregion
	}
}

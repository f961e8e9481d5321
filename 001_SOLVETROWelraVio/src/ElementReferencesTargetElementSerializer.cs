/*
 * Loads and saves ElementReferencesTargetElement links as XML through the
 * Microsoft.VisualStudio.Modeling serialization framework. Reading starts by filling the type,
 * inputName and outputName properties from attributes. It then consumes child elements in a fixed
 * order: extensions first, then the target role player's moniker, then any remaining elements,
 * with unexpected ones reported and skipped. The TryCreate methods turn a tag into a new link or
 * moniker, either by matching this serializer's own tag names or by looking the tag up in tables
 * that map descendant classes' tag names to their classes, and then delegating to that class's
 * serializer. Writing emits the same layout in the same order, so output can be read back, and the
 * lazily built tables persist until Reset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace SOLVETRO.WelraVio
{
	public class ElementReferencesTargetElementSerializer : DomainRelationshipXmlSerializer
	{
		/// <summary>
		/// Maps the XmlTagName of each non-abstract descendant of the relationship class to its
		/// DomainClassInfo. It stays null until a lookup misses this serializer's own tag, and it
		/// is rebuilt after Reset.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps the MonikerTagName of each descendant class, abstract ones included, to its
		/// DomainClassInfo. It is built lazily by TryCreateMonikerInstance the first time a tag is
		/// not this serializer's own moniker tag.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
	
		public ElementReferencesTargetElementSerializer()
		{
		}
		
		/// <summary>
		/// Dropping both tables forces the next lookup to rebuild them from whichever domain data
		/// directory is then in use, after the base state has been reset.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		
		public override string XmlTagName {
			[System.Diagnostics.DebuggerStepThrough]
			get { return "elementReferencesTargetElement"; }
		}
		
		public override string MonikerTagName {
			[System.Diagnostics.DebuggerStepThrough]
			get { return "elementReferencesTargetElementMoniker"; }
		}
		
		public override string MonikerAttributeName {
			[System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}
		
		/// <summary>
		/// Expects the reader on the link's start element. Skip at the end runs on every path,
		/// including after a failed attribute read, so the reader always leaves past this link
		/// element. An empty element is reported as a dangling relationship, because it has no
		/// child that could name the target.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					// Extensions are read first from the first child, so the target moniker must
					// follow any extension content.
					SerializationUtilities.SkipToFirstChild(reader);
							WelraVioSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
	
					// The target moniker has to be the next element. Anything ahead of it is
					// reported and skipped by ReadTargetRolePlayer.
					this.ReadTargetRolePlayer(serializationContext, element, reader);
	
					// Each pass lets ReadElements consume what it recognises. If it stops on
					// another element, that element is reported and skipped, so the loop always
					// moves forward instead of revisiting the same node.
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
				else
				{
					WelraVioSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "ElementReferencesTargetElement");
				}
			}
			
			// Moves the reader past the whole link element, whichever branch ran.
			SerializationUtilities.Skip(reader);
		}
	
		/// <summary>
		/// Scans sibling elements until one parses as a moniker through the serializer registered
		/// for the Element class. The first success becomes the target role player and ends the
		/// scan; elements before it are reported as unexpected and skipped. For example, with
		/// children &lt;x/&gt; followed by a valid moniker, &lt;x/&gt; is reported and the moniker
		/// is used. If the scan reaches EOF, a non-element node, or a failed context first, the
		/// link is reported as dangling.
		/// </summary>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");

			Moniker monikerInstance = null;
	
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(Element.DomainClassId);
			Debug.Assert(serializer != null, "Cannot find serializer for Element!");
	
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) 
			{
				// The link's SourceElement is passed so the target serializer can qualify the
				// moniker relative to it. The relationship's DomainClassId becomes part of the
				// moniker key.
				monikerInstance = serializer.TryCreateMonikerInstance(serializationContext, reader, ((ElementReferencesTargetElement)(element)).SourceElement, ElementReferencesTargetElement.DomainClassId, element.Partition);
				if (monikerInstance != null)
				{
					// Stores a moniker rather than an element in the target role, so the
					// referenced element does not have to exist in the store yet.
					DomainRoleInfo.SetRolePlayerMoniker(element as ElementLink, ElementReferencesTargetElement.TargetElementDomainRoleId, monikerInstance);
					// Moves past the moniker element before leaving the loop, so the caller's loop
					// starts on the next sibling.
					SerializationUtilities.Skip(reader);
					break;
				}
				else
				{
					WelraVioSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					SerializationUtilities.Skip(reader);
				}
			}
	
			// Still null if no sibling produced a moniker, including when the loop never ran
			// because the context had already failed.
			if (monikerInstance == null)
			{
				WelraVioSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "ElementReferencesTargetElement");
			}
		}
		
		/// <summary>
		/// Each attribute is read only while the context has not failed. A missing attribute leaves
		/// the property at whatever value the link already holds. A value TryGetValue cannot
		/// convert is reported as ignored, and reading continues.
		/// </summary>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			ElementReferencesTargetElement relInstance = element as ElementReferencesTargetElement;
			Debug.Assert(relInstance != null, "Expecting an instance of ElementReferencesTargetElement");

			if (!serializationContext.Result.Failed)
			{
				string attribValue = WelraVioSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "type");
				if (attribValue != null)
				{
					string propertyValue;
					if (SerializationUtilities.TryGetValue(serializationContext, attribValue, out propertyValue))
					{
									relInstance.Type = propertyValue;
					}
					else
					{
						WelraVioSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "type", typeof(string), attribValue);
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
				string attribValue = WelraVioSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "inputName");
				if (attribValue != null)
				{
					string propertyValue;
					if (SerializationUtilities.TryGetValue(serializationContext, attribValue, out propertyValue))
					{
									relInstance.InputName = propertyValue;
					}
					else
					{
						WelraVioSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "inputName", typeof(string), attribValue);
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
				string attribValue = WelraVioSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "outputName");
				if (attribValue != null)
				{
					string propertyValue;
					if (SerializationUtilities.TryGetValue(serializationContext, attribValue, out propertyValue))
					{
									relInstance.OutputName = propertyValue;
					}
					else
					{
						WelraVioSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "outputName", typeof(string), attribValue);
					}
				}
			}

		}
	
		/// <summary>
		/// No child elements beyond what the base class handles. Read calls this in a loop and
		/// skips whatever it leaves unread.
		/// </summary>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}
		
		/// <summary>
		/// Accepts either this serializer's own tag or a tag registered for a derived class.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new System.ArgumentNullException("partition");
			return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
		}
		
		/// <summary>
		/// Accepts only tags of derived classes; this class's own tag yields null.
		/// </summary>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new System.ArgumentNullException("partition");
			return this.InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}
	
		/// <summary>
		/// Returns null when the context has failed, the reader is at EOF or not on an element, or
		/// the tag is unknown. For example, a local name equal to XmlTagName with derivedTypesOnly
		/// false is created here; any other name goes to the derived-class table.
		/// </summary>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement newElement = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (!derivedTypesOnly && String.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					newElement = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built once and reused until Reset, using the class hierarchy
					// from the partition's DomainDataDirectory.
					if (this.derivedClasses == null) this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(this.derivedClasses != null);
					DomainClassInfo derivedDomainClass = null;
					// A key present with a null value is treated the same as a missing key.
					if (this.derivedClasses.TryGetValue(localName, out derivedDomainClass) && derivedDomainClass != null)
					{
						// The derived class's serializer is expected to derive from this
						// serializer. Creation is delegated so that its own CreateInstance
						// constructs the derived link type.
						ElementReferencesTargetElementSerializer proxySerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id) as ElementReferencesTargetElementSerializer;
						Debug.Assert(proxySerializer != null, "Cannot find serializer for " + derivedDomainClass.Name + "!");
						newElement = proxySerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newElement;
		}
		
		/// <summary>
		/// Reads the Id attribute. A missing or empty Id gets a fresh Guid, is reported through
		/// MissingId, and the load continues. Malformed text caught below is reported as an invalid
		/// value, and null is returned. Both roles get placeholder assignments, so the link can
		/// exist before its role players are known.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idString = reader.GetAttribute("Id");
			Guid id;
			try
			{
				if (String.IsNullOrEmpty(idString))
				{
					id = Guid.NewGuid();
					WelraVioSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// The Guid constructor throws for text it cannot parse; the catch blocks below
					// turn that into a message and a null result.
					id = new Guid(idString);
				}
			
				return new ElementReferencesTargetElement(partition,
					new RoleAssignment[] {
						RoleAssignment.CreatePlaceholderRoleAssignment(ElementReferencesTargetElement.SourceElementDomainRoleId),
						RoleAssignment.CreatePlaceholderRoleAssignment(ElementReferencesTargetElement.TargetElementDomainRoleId) },
					new PropertyAssignment[] { new PropertyAssignment(ElementFactory.IdPropertyAssignment, id) });
			}
			catch (ArgumentNullException)
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			catch (FormatException)
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			catch (OverflowException)
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			return null;
		}
		
		/// <summary>
		/// Walks AllDescendants and registers a class only when its implementation class is not
		/// abstract, a serializer exists for it, and that serializer has a non-empty tag name. Tags
		/// are compared with the current culture, which matches the String.Compare used for this
		/// serializer's own tag. A duplicate tag makes Dictionary.Add throw an ArgumentException.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClasses == null);
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(ElementReferencesTargetElement.DomainClassId);
			Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> derivedClasses = domainClass.AllDescendants;
			if (derivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedClasses)
				{
					Type derivedClassType = derivedClass.ImplementationClass;
					if (!derivedClassType.IsAbstract)
					{
						DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (derivedClassSerializer != null)
						{
							string derivedClassXmlTagName = derivedClassSerializer.XmlTagName;
							if (!String.IsNullOrEmpty(derivedClassXmlTagName))
							{
								Debug.Assert(!this.derivedClasses.ContainsKey(derivedClassXmlTagName));
								this.derivedClasses.Add(derivedClassXmlTagName, derivedClass);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Mirrors InternalTryCreateInstance for moniker tags, without a derived-only mode. A null
		/// result makes ReadTargetRolePlayer report the element as unexpected and skip it.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new System.ArgumentNullException("reader");
			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new System.ArgumentNullException("sourceRolePlayer");
			Debug.Assert(partition != null);
			if (partition == null) throw new System.ArgumentNullException("partition");
			Moniker newMoniker = null;
			// Requires a live context and an element node; otherwise nothing is created.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (String.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					newMoniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Built on the first miss and kept until Reset, like the instance table.
					if (this.derivedClassMonikers == null) this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(this.derivedClassMonikers != null);
					DomainClassInfo derivedMonikerDomainClass = null;
					if (this.derivedClassMonikers.TryGetValue(localName, out derivedMonikerDomainClass) && derivedMonikerDomainClass != null)
					{
						// The moniker is created by the derived class's serializer, which is
						// expected to be of this serializer's type.
						ElementReferencesTargetElementSerializer proxySerializer = serializationContext.Directory.GetSerializer(derivedMonikerDomainClass.Id) as ElementReferencesTargetElementSerializer;
						Debug.Assert(proxySerializer != null, "Cannot find serializer for " + derivedMonikerDomainClass.Name + "!");
						newMoniker = proxySerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return newMoniker;
		}

		/// <summary>
		/// Reads the Id through the helper, with sourceRolePlayer as the element argument. A
		/// missing or empty value is reported through MissingMoniker and yields null. Malformed
		/// text is reported as an invalid Guid value and also yields null.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string idString = WelraVioSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			if (String.IsNullOrEmpty(idString))
			{
				WelraVioSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			else
			{
				try
				{
					Guid id = new Guid(idString);
					// Re-formatting to "D" makes every accepted spelling produce the same key
					// text. For example, a braced or upper-case Guid becomes the lower-case,
					// hyphenated 8-4-4-4-12 form that Write emits.
					idString = id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
					// The key combines the Id text, the relationship class id supplied by the
					// caller, and this link's DomainClassId, all within the partition's store.
					Moniker monikerInstance = new Moniker(new MonikerKey(idString, relDomainClassId, ElementReferencesTargetElement.DomainClassId, partition.Store), partition.Store);
					// The location, line and column are recorded on the moniker. This happens only
					// when the reader implements IXmlLineInfo; otherwise line and column are left
					// unset.
					monikerInstance.Location = serializationContext.Location;
					IXmlLineInfo lineInfo = reader as IXmlLineInfo;
					if (lineInfo != null)
					{
						monikerInstance.Line = lineInfo.LineNumber;
						monikerInstance.Column = lineInfo.LinePosition;
					}
					return monikerInstance;
				}
				catch (FormatException)
				{
					WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), idString);
					return null;
				}
				catch (OverflowException)
				{
					WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), idString);
					return null;
				}
			}
		}

		/// <summary>
		/// Works like ConstructDerivedClassesLookupTable, but abstract descendants are not skipped
		/// here. Any descendant whose serializer has a non-empty moniker tag is registered.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(this.derivedClassMonikers == null);
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(ElementReferencesTargetElement.DomainClassId);
			Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> derivedClasses = domainClass.AllDescendants;
			if (derivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedClasses)
				{
					DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (derivedClassSerializer != null)
					{
						string derivedClassMonikerTagName = derivedClassSerializer.MonikerTagName;
						if (!String.IsNullOrEmpty(derivedClassMonikerTagName))
						{
							Debug.Assert(!this.derivedClassMonikers.ContainsKey(derivedClassMonikerTagName));
							this.derivedClassMonikers.Add(derivedClassMonikerTagName, derivedClass);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes an empty moniker element whose Id attribute holds CalculateQualifiedName's
		/// result. That result is the link's Guid in "D" form, the form CreateMonikerInstance
		/// parses back.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer) 
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new System.ArgumentNullException("writer");
			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new System.ArgumentNullException("sourceRolePlayer");
			Debug.Assert(relSerializer != null);
			if (relSerializer == null) throw new System.ArgumentNullException("relSerializer");
			string idString = this.CalculateQualifiedName(serializationContext.Directory, element);
			Debug.Assert(!String.IsNullOrEmpty(idString));
			writer.WriteStartElement(this.MonikerTagName);
			WelraVioSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, idString);
			writer.WriteEndElement();
		}
	
		/// <summary>
		/// The output order is the one Read expects: start tag, dslVersion, Id and property
		/// attributes, extensions, target moniker, then other child elements. Namespace
		/// declarations and extensions are written only when rootElementSettings is supplied.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings) 
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new System.ArgumentNullException("writer");

			// The target namespace and the domain model namespace declarations are emitted only
			// when the link is written with a non-empty SchemaTargetNamespace.
			if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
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

			// The Id is always written, in "D" form, so CreateInstance never has to invent a new
			// one when reading this output.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
							WelraVioSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
	
			ElementReferencesTargetElement relInstance = element as ElementReferencesTargetElement;
			Debug.Assert(relInstance != null, "Expecting an instance of ElementReferencesTargetElement!");
			ModelElement targetRolePlayer = relInstance.TargetElement;
			// The target role player's own serializer chooses the moniker format. The source
			// element and this serializer are passed along for qualification.
			DomainClassXmlSerializer targetRolePlayerSerializer = serializationContext.Directory.GetSerializer(targetRolePlayer.GetDomainClass().Id);
			Debug.Assert(targetRolePlayerSerializer != null, "Cannot find serializer for " + targetRolePlayer.GetDomainClass().Name + "!");
			targetRolePlayerSerializer.WriteMoniker(serializationContext, targetRolePlayer, writer, relInstance.SourceElement, this);
	
			// Child elements are skipped once the context has failed, but the end tag below is
			// still written.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// A null property is never written. A value equal to its default literal is left out
		/// unless WriteOptionalPropertiesWithDefaultValue is set. For example, InputName "Process"
		/// produces no attribute by default, while InputName "Load" writes inputName="Load". On
		/// read, a missing attribute leaves the property untouched, so the round trip depends on
		/// the link already holding the default.
		/// </summary>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			ElementReferencesTargetElement relInstance = element as ElementReferencesTargetElement;
			Debug.Assert(relInstance != null, "Expecting an instance of ElementReferencesTargetElement");

			// Dumping PropertyDescriptor
			string propertyValue;
			if (!serializationContext.Result.Failed)
			{
				propertyValue = relInstance.Type;
				if (!serializationContext.Result.Failed)
				{
					if (propertyValue != null && (serializationContext.WriteOptionalPropertiesWithDefaultValue || String.CompareOrdinal(propertyValue, "(string)") != 0))
					{
									WelraVioSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "type", propertyValue);
					}
				}
			}

			// Dumping PropertyDescriptor
			if (!serializationContext.Result.Failed)
			{
				propertyValue = relInstance.InputName;
				if (!serializationContext.Result.Failed)
				{
					if (propertyValue != null && (serializationContext.WriteOptionalPropertiesWithDefaultValue || String.CompareOrdinal(propertyValue, "Process") != 0))
					{
									WelraVioSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "inputName", propertyValue);
					}
				}
			}

			// Dumping PropertyDescriptor
			if (!serializationContext.Result.Failed)
			{
				propertyValue = relInstance.OutputName;
				if (!serializationContext.Result.Failed)
				{
					if (propertyValue != null && (serializationContext.WriteOptionalPropertiesWithDefaultValue || String.CompareOrdinal(propertyValue, "Result") != 0))
					{
									WelraVioSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "outputName", propertyValue);
					}
				}
			}

		}
	
		/// <summary>
		/// Writes nothing beyond what the base class writes, matching ReadElements.
		/// </summary>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		
		/// <summary>
		/// The qualified name is just the link's Guid in "D" form. No qualifier is prepended, which
		/// agrees with GetMonikerQualifier returning an empty string.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new System.ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");
	
			ElementReferencesTargetElement relInstance = element as ElementReferencesTargetElement;
			Debug.Assert(relInstance != null, "Expecting an instance of ElementReferencesTargetElement!");
	
			return relInstance.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}
	
		/// <summary>
		/// An empty qualifier means SerializeReference never shortens names of this class.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element) 
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new System.ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new System.ArgumentNullException("element");

			return string.Empty;
		}
	
		/// <summary>
		/// A fully qualified moniker string is used as the key as it is. Otherwise it is prefixed
		/// with the source element serializer's qualifier and a slash. For example, qualifier "Q"
		/// and moniker "abc" give "Q/abc", and an empty qualifier gives "/abc".
		/// </summary>
		public override Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(sourceElement != null);
			if (sourceElement == null) throw new System.ArgumentNullException("sourceElement");
			Debug.Assert(sourceElement is Element, "Expecting an instance of Element!");
			Debug.Assert(!String.IsNullOrEmpty(monikerString));
			if (String.IsNullOrEmpty(monikerString)) throw new System.ArgumentNullException("monikerString");
			Debug.Assert(store != null);
			if (store == null) throw new System.ArgumentNullException("store");
			
			MonikerKey monikerKey = null;
			if (SimpleMonikerResolver.IsFullyQualified(monikerString))
			{
				// The key's first class id is this relationship; domainClassId comes from the
				// caller.
				monikerKey = new MonikerKey(monikerString, ElementReferencesTargetElement.DomainClassId, domainClassId, store);
			}
			else
			{
				DomainClassXmlSerializer sourceElementSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				Debug.Assert(sourceElementSerializer != null, "Cannot find serializer for " + sourceElement.GetDomainClass().Name + "!");
				string monikerQualifier = sourceElementSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				monikerKey = new MonikerKey(String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", monikerQualifier, monikerString), ElementReferencesTargetElement.DomainClassId, domainClassId, store);
			}
			return new Moniker(monikerKey, store);
		}
	
		/// <summary>
		/// Starts from the target's qualified name. When the target's qualifier is non-empty and
		/// equal to the source's, the "qualifier/" prefix is stripped to give a shorter form,
		/// unless the remainder is itself fully qualified. For example, qualifier "Q" and name
		/// "Q/x" give "x". With an empty target qualifier, the full name is returned unchanged.
		/// </summary>
		public override string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
			Debug.Assert(sourceElement != null);
			if (sourceElement == null) throw new System.ArgumentNullException("sourceElement");
			Debug.Assert(sourceElement is Element, "Expecting an instance of Element!");
			Debug.Assert(targetElement != null);
			if (targetElement == null) throw new System.ArgumentNullException("targetElement");
			Debug.Assert(targetElement is Element, "Expecting an instance of Element!");

			DomainClassXmlSerializer targetElementSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
			Debug.Assert(targetElementSerializer != null, "Cannot find serializer for " + targetElement.GetDomainClass().Name + "!");
			string qualifiedName = targetElementSerializer.CalculateQualifiedName(serializationContext.Directory, targetElement);
			string targetElementMonikerQualifier = targetElementSerializer.GetMonikerQualifier(serializationContext.Directory, targetElement);
			if (!String.IsNullOrEmpty(targetElementMonikerQualifier))
			{
				DomainClassXmlSerializer sourceElementSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				Debug.Assert(sourceElementSerializer != null, "Cannot find serializer for " + sourceElement.GetDomainClass().Name + "!");
				string sourceElementMonikerQualifier = sourceElementSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				if (String.Compare(targetElementMonikerQualifier, sourceElementMonikerQualifier, StringComparison.CurrentCulture) == 0)
				{
					// Stripping relies on the qualified name starting with the qualifier followed
					// by a slash. The Substring call removes exactly that prefix.
					Debug.Assert(qualifiedName.StartsWith(targetElementMonikerQualifier + "/", StringComparison.CurrentCulture));
					string idString = qualifiedName.Substring(targetElementMonikerQualifier.Length + 1);
					if (!SimpleMonikerResolver.IsFullyQualified(idString))
						qualifiedName = idString;
				}
			}
			return qualifiedName;
		}

		/// <summary>
		/// Indicates whether the serializer writes out the moniker based on the Id property.
		/// </summary>
		public override bool SerializesId
		{
			// Consistent with CalculateQualifiedName and WriteMoniker, which both use the link's
			// Id.
			get { return true; }
		}

		/// <summary>
		/// Indicates whether the serializer writes out the full monikerized form of the role 
		/// players referenced in the relationship.
		/// </summary>
		public override bool UsesFullForm
		{
			// Write always emits the target moniker through the target's serializer rather than an
			// abbreviated reference.
			get { return true; }
		}
	}
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace SOLVETRO.WelraVio
{
	#region PartShapeSerializer

	/// <summary>
	/// Provides the capability to serialize a model element of kind 'PartShape'.
	/// </summary>
	public class PartShapeSerializer : global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShapeSerializer
	{
		#region Private fields

		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of 'PartShapeSerializer'.
		/// </summary>
		public PartShapeSerializer()
		{
		}

		#endregion

		#region OVERRIDES

		/// <summary>
		/// Clears all state information so the serializer can be reused.
		/// </summary>
		public override void Reset()
		{
			base.Reset();

			// Clearing the cached tables forces them to be rebuilt on the next read, so a reused
			// serializer picks up the serializers that are registered at that point.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		#region Properties

		/// <summary>
		///	Gets the XML tag name used for serializing 'PartShape'.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "partShape"; }
		}

		/// <summary>
		///	Gets the XML tag name used for serializing monikers for 'PartShape'.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "partShapeMoniker"; }
		}

		/// <summary>
		///	Gets the XML attribute name used for serializing monikers for 'PartShape'.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "Id"; }
		}

		#endregion

		#region Deserialization

		/// <summary>
		/// Reads the model element contained in the XML represented by 'reader' into the provided element.
		/// </summary>
		/// <param name="serializationContext">Contextual information that is useful to the serializer. Never null.</param>
		/// <param name="element">The element into which the read information should be put. Never null.</param>
		/// <param name="reader">An XmlReader that represents the serialized form of an instance of 'PartShape'. Never null.</param>
		public override void Read( SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader )
		{
			Debug.Assert( serializationContext != null );
			if ( serializationContext == null )
			{
				throw new ArgumentNullException( "serializationContext" );
			}
			Debug.Assert( element != null );
			if ( element == null )
			{
				throw new ArgumentNullException( "element" );
			}
			Debug.Assert( reader != null );
			if ( reader == null )
			{
				throw new ArgumentNullException( "reader" );
			}

			// read in all the available attributes as PropertyValues
			ReadPropertiesFromAttributes( serializationContext, element, reader );

			// Child content is read only if the attributes were read without error. Either way,
			// the final Skip moves the reader past this element.
			if ( !serializationContext.Result.Failed )
			{
				if ( !reader.IsEmptyElement )
				{
					// move to the next node in the XmlReader
					SerializationUtilities.SkipToFirstChild( reader );

					// Read the extension elements
					WelraVioSerializationHelper.Instance.ReadExtensions( serializationContext, element, reader );

					// The loop stops at the end tag, at end of file, or on the first failure. Each
					// pass either consumes known children or skips exactly one unknown element, so
					// it always makes progress.
					while ( !serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element )
					{
						// Let our base class do the reading at this point since our list
						// of child elements is inherited.
						ReadElements( serializationContext, element, reader );

						// if the XmlReader is still positioned on an element then we haven't
						// read it in yet.  If we are at the end of the file we want to stop.
						if ( !serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element )
						{
							// send out a message about the unexpected element.
							WelraVioSerializationBehaviorSerializationMessages.UnexpectedXmlElement( serializationContext, reader );

							// no luck so move on to the next node in the file
							SerializationUtilities.Skip( reader );
						}
					}
				}
			}

			// move on to the next element
			SerializationUtilities.Skip( reader );
		}

		/// <summary>
		/// Tries to create an instance of the model element type associated with the
		/// provided reader's Xml position.  If we are serializing some derived element
		/// this method will create an instance of the appropriate derived element class.
		/// </summary>
		/// <param name="serializationContext">Contextual information that is useful to the serializer. Never null.</param>
		/// <param name="reader">An XmlReader that represents the serialized form of an instance of 'PartShape'. Never null.</param>
		/// <param name="partition">Partition into which created instance will be added.Valid partition. Never null.</param>
		/// <returns>An instance of the desired element type that has not been initialized at all. [May be] Null if
		/// the element could not be created for some reason.</returns>
		public override ModelElement TryCreateInstance( SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition )
		{
			Debug.Assert( serializationContext != null );
			if ( serializationContext == null )
			{
				throw new ArgumentNullException( "serializationContext" );
			}
			Debug.Assert( reader != null );
			if ( reader == null )
			{
				throw new ArgumentNullException( "reader" );
			}
			Debug.Assert( partition != null );
			if ( partition == null )
			{
				throw new ArgumentNullException( "partition" );
			}

			ModelElement element = null;

			if ( !serializationContext.Result.Failed &&
				 !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element )
			{
				string tagName = reader.LocalName;

				// 'partShape' is the default
				if ( string.Compare( tagName, this.XmlTagName, StringComparison.CurrentCulture ) == 0 )
				{
					element = this.CreateInstance( serializationContext, reader, partition );
				}
				else
				{
					// look up base on tag name
					if ( this.derivedClasses == null )
					{
						// The derived-tag table is built on first use and is reused until Reset
						// clears it. It reflects the domain directory and serializers that are
						// registered at that moment.
						this.ConstructDerivedClassesLookupTable( serializationContext, partition.DomainDataDirectory );
					}

					Debug.Assert( this.derivedClasses != null );

					DomainClassInfo domainClass = null;
					// A tag that is neither "partShape" nor a derived tag returns null without a
					// message. Unknown tags are reported by the caller, for example in Read's
					// loop.
					if ( this.derivedClasses.TryGetValue( tagName, out domainClass ) && domainClass != null )
					{
						// get serializer off of the serialization context and call it's CreateInstance method
						PartShapeSerializer serializer = serializationContext.Directory.GetSerializer( domainClass.Id ) as PartShapeSerializer;
						Debug.Assert( serializer != null, "Cannot find serializer for " + domainClass.Name + "!" );

						element = serializer.CreateInstance( serializationContext, reader, partition );
					}
				}
			}

			return element;
		}

		/// <summary>
		/// Creates an instance of the model element type associated with the provided reader's Xml position.
		/// </summary>
		/// <param name="serializationContext">Contextual information that is useful to the serializer. Never null.</param>
		/// <param name="reader">An XmlReader that represents the serialized form of an instance of 'PartShape'. Never null.</param>
		/// <param name="partition">Partition into which created instance will be added.Valid partition. Never null.</param>
		/// <returns>An instance of the desired element type that has not been initialized at all. [May be] Null if
		/// the element could not be created for some reason.</returns>
		protected override ModelElement CreateInstance( SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition )
		{
			// read Id
			string idValue = reader.GetAttribute( "Id" );

			Guid id;
			// Any failure below, from reporting the missing Id or from creating the shape, is
			// caught, reported against the "Id" attribute, and makes this method return null.
			try {
				// A missing or empty Id is not an error: the shape gets a fresh Guid, so anything
				// that referred to it by its old Id can no longer find it. MissingId records the
				// new value.
				if ( String.IsNullOrEmpty( idValue ) ) {
					id = Guid.NewGuid();
					WelraVioSerializationBehaviorSerializationMessages.MissingId( serializationContext, reader, id );
				}
				else {
					// The Guid constructor accepts several textual forms. Any of them is read
					// here, while Write always emits the "D" form.
					id = new Guid( idValue );
				}

				// The Id is passed in as a property assignment when the shape is created, so the
				// element exists under that Id from the start rather than being re-keyed later.
				return new PartShape( partition, new PropertyAssignment( ElementFactory.IdPropertyAssignment, id ) );
			}
			catch ( ArgumentNullException )
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue( serializationContext, reader, "Id", typeof( Guid ), idValue );
			}
			catch ( FormatException )
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue( serializationContext, reader, "Id", typeof( Guid ), idValue );
			}
			catch ( OverflowException )
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue( serializationContext, reader, "Id", typeof( Guid ), idValue );
			}

			return null;
		}

		/// <summary>
		/// Helper method which constructs a mapping between tag names and DomainClassInfo objects
		/// for all non-abstract classes that inherit, directly or indirectly, from the
		/// element that 'this' is handling serialization for.
		/// </summary>
		/// <param name="serializationContext">Contextual information that is useful to the serializer. Never null.</param>
		/// <param name="domainDataDirectory">Directory for accessing domain model information in the current store. Never null.</param>
		private void ConstructDerivedClassesLookupTable( SerializationContext serializationContext, DomainDataDirectory domainDataDirectory )
		{
			Debug.Assert( this.derivedClasses == null );

			// Lookups use culture-sensitive comparison. This matches the string.Compare checks in
			// TryCreateInstance and TryCreateMonikerInstance.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>( StringComparer.CurrentCulture );

			DomainClassInfo baseClass = domainDataDirectory.GetDomainClass( PartShape.DomainClassId );
			Debug.Assert( baseClass != null, "Cannot find DomainClassInfo for ModelRoot!" );

			// get list of classes that derive from our generating class and throw them into the dictionary
			ReadOnlyCollection<DomainClassInfo> derivedClassesForThis = baseClass.AllDescendants;
			if ( derivedClassesForThis != null )
			{
				foreach ( DomainClassInfo derivedClass in derivedClassesForThis )
				{
					Type derivedClassType = derivedClass.ImplementationClass;
					// Abstract classes cannot be instantiated from a tag, so they are left out.
					// The moniker table below keeps them, because a reference can still name one.
					if ( !derivedClassType.IsAbstract )
					{
						// add this to the list

						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer( derivedClass.Id );
						if ( derivedSerializer != null )
						{
							string derivedTag = derivedSerializer.XmlTagName;
							// A serializer with no tag name cannot be matched against the input,
							// so its class is skipped.
							if ( !string.IsNullOrEmpty( derivedTag ) )
							{
								// Two classes that share a tag cause Add to throw an
								// ArgumentException in release builds as well as failing this
								// assertion in debug builds.
								Debug.Assert( !this.derivedClasses.ContainsKey( derivedTag ) );

								this.derivedClasses.Add( derivedTag, derivedClass );
							}
						}
					}
				}
			}
		}

		#endregion // DESERIALIZATION

		#region SERIALIZATION

		/// <summary>
		///	Tries to create an instance of the relationship moniker type associated with the
		///	provided reader Xml position and return a Moniker instance to the calling code.
		/// </summary>
		/// <param name="serializationContext">Contextual information that is useful to the serializer. Never null.</param>
		/// <param name="reader">An XmlReader that represents the serialized form of an instance of 'PartShape'. Never null.</param>
		/// <param name="sourceRolePlayer">The role player for the source role. Never null.</param>
		/// <param name="relDomainClassId">The id for the relationship to which the target role for the moniker belongs.</param>
		/// <param name="partition">Partition into which created instance will be added. Valid partition. Never null.</param>
		/// <returns>A relationship moniker instance that is unresolved. [May be] Null if the moniker instance
		/// could not be created for some reason.</returns>
		public override Moniker TryCreateMonikerInstance( SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition )
		{
			Debug.Assert( serializationContext != null );
			if ( serializationContext == null )
			{
				throw new ArgumentNullException( "serializationContext" );
			}
			Debug.Assert( reader != null );
			if ( reader == null )
			{
				throw new ArgumentNullException( "reader" );
			}
			Debug.Assert( sourceRolePlayer != null );
			if ( sourceRolePlayer == null )
			{
				throw new ArgumentNullException( "sourceRolePlayer" );
			}
			Debug.Assert( partition != null );
			if ( partition == null )
			{
				throw new ArgumentNullException( "partition" );
			}

			Moniker moniker = null;

			if ( !serializationContext.Result.Failed &&
				 !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element )
			{
				string nodeName = reader.LocalName;

				// check moniker 'PartShape' tag first
				if ( string.Compare( nodeName, this.MonikerTagName, StringComparison.CurrentCulture ) == 0 )
				{
					moniker = CreateMonikerInstance( serializationContext, reader, sourceRolePlayer, relDomainClassId, partition );
				}
				else
				{
					// look up base on tag name

					// Construct our mapping from derived class moniker names to DomainClassInfo objects
					if ( this.derivedClassMonikers == null )
					{
						this.ConstructDerivedClassMonikersLookupTable( serializationContext, partition.DomainDataDirectory );
					}

					Debug.Assert( this.derivedClassMonikers != null );

					DomainClassInfo domainClass = null;
					if ( this.derivedClassMonikers.TryGetValue( nodeName, out domainClass ) && domainClass != null )
					{
						// get serializer off of the serialization context and call it's CreateInstance method
						PartShapeSerializer serializer = serializationContext.Directory.GetSerializer( domainClass.Id ) as PartShapeSerializer;
						Debug.Assert( serializer != null, "Cannot find serializer for " + domainClass.Name + "!" );

						moniker = serializer.CreateMonikerInstance( serializationContext, reader, sourceRolePlayer, relDomainClassId, partition );
					}
				}
			}

			return moniker;
		}

		/// <summary>
		/// Reads a moniker from the specified XML node. This does not actually read the attributes
		/// and child elements, but just returns a new (unresolved) Moniker of the correct kind.
		/// </summary>
		/// <param name="serializationContext">Contextual information that is useful to the serializer. Never null.</param>
		/// <param name="reader">An XmlReader that represents the serialized form of an instance of 'PartShape'. Never null.</param>
		/// <param name="sourceRolePlayer">The role player for the source role. Never null.</param>
		/// <param name="relDomainClassId">The id for the relationship to which the target role for the moniker belongs.</param>
		/// <param name="partition">Partition into which created instance will be added. Valid partition. Never null.</param>
		/// <returns>A new (unresolved) partShape moniker.</returns>
		protected override Moniker CreateMonikerInstance( SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition )
		{
			string id = WelraVioSerializationHelper.Instance.ReadAttribute( serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName );
			// An empty or absent Id attribute yields no moniker at all. The caller receives null
			// and the reference is dropped after MissingMoniker reports it.
			if ( string.IsNullOrEmpty( id ) )
			{
				WelraVioSerializationBehaviorSerializationMessages.MissingMoniker( serializationContext, reader, this.MonikerAttributeName );
				return null;
			}

			try
			{
				// Parsing and then re-formatting the Guid makes the moniker key match the "D" text
				// that CalculateQualifiedName produces. For example, a value written in braces and
				// upper case still resolves to the same shape.
				Guid guid = new Guid( id );

				// normalize new Guid value
				id = guid.ToString( "D", CultureInfo.CurrentCulture );

				// Create an (unresolved) moniker.
				Moniker moniker = new Moniker( new MonikerKey( id, relDomainClassId, PartShape.DomainClassId, partition.Store ), partition.Store );
				moniker.Location = serializationContext.Location;

				// Line and column are copied only when the reader can report them, so later
				// messages about an unresolved moniker can point at the source position.
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if ( lineInfo != null )
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}

				return moniker;
			}
			catch ( FormatException )
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue( serializationContext, reader, this.MonikerAttributeName, typeof( Guid ), id );
				return null;
			}
			catch ( OverflowException )
			{
				WelraVioSerializationBehaviorSerializationMessages.InvalidPropertyValue( serializationContext, reader, this.MonikerAttributeName, typeof( Guid ), id );
				return null;
			}
		}

		/// <summary>
		/// Build a mapping between moniker tag names and DomainClassInfo objects for all
		/// classes that inherit, directly or indirectly, from the
		/// element that 'this' is handling serialization for.
		/// </summary>
		/// <param name="serializationContext">Contextual information that is useful to the serializer. Never null.</param>
		/// <param name="domainDataDirectory">Directory for accessing domain model information in the current store. Never null.</param>
		private void ConstructDerivedClassMonikersLookupTable( SerializationContext serializationContext, DomainDataDirectory domainDataDirectory )
		{
			Debug.Assert( this.derivedClassMonikers == null );

			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>( StringComparer.CurrentCulture );

			DomainClassInfo baseClass = domainDataDirectory.GetDomainClass( PartShape.DomainClassId );
			Debug.Assert( baseClass != null, "Cannot find DomainClassInfo for ModelRoot!" );

			// get list of classes that derive from our generating class and throw them into the dictionary
			ReadOnlyCollection<DomainClassInfo> derivedClassesForThis = baseClass.AllDescendants;
			if ( derivedClassesForThis != null )
			{
				foreach ( DomainClassInfo derivedClass in derivedClassesForThis )
				{
					// add this to the list

					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer( derivedClass.Id );
					if ( derivedSerializer != null )
					{
						string derivedTag = derivedSerializer.MonikerTagName;
						if ( !string.IsNullOrEmpty( derivedTag ) )
						{
							Debug.Assert( !this.derivedClassMonikers.ContainsKey( derivedTag ) );

							this.derivedClassMonikers.Add( derivedTag, derivedClass );
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes the reference to the final target of the specified Xml relationship as a Moniker.
		/// </summary>
		/// <param name="serializationContext">Contextual information that is useful to the serializer. Never null.</param>
		/// <param name="element">An instance of 'PartShape'. Never null.</param>
		/// <param name="writer">XmlWriter into which 'element' should be serialized. Never null.</param>
		/// <param name="sourceRolePlayer">The role player for the source role. Never null.</param>
		/// <param name="relSerializer">The relationship serializer handling this moniker.</param>
		public override void WriteMoniker( SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer )
		{
			Debug.Assert( serializationContext != null );
			if ( serializationContext == null )
			{
				throw new ArgumentNullException( "serializationContext" );
			}
			Debug.Assert( element != null );
			if ( element == null )
			{
				throw new ArgumentNullException( "element" );
			}
			Debug.Assert( writer != null );
			if ( writer == null )
			{
				throw new ArgumentNullException( "writer" );
			}
			Debug.Assert( sourceRolePlayer != null );
			if ( sourceRolePlayer == null )
			{
				throw new ArgumentNullException( "sourceRolePlayer" );
			}
			Debug.Assert( relSerializer != null );
			if ( relSerializer == null )
			{
				throw new ArgumentNullException( "relSerializer" );
			}

			// figure out the qualified name for this object
			string qualifiedName = this.CalculateQualifiedName( serializationContext.Directory, element );
			Debug.Assert( !string.IsNullOrEmpty( qualifiedName ) );

			// write out the tag
			writer.WriteStartElement( this.MonikerTagName );

			// write out the qualified name as the value
			WelraVioSerializationHelper.Instance.WriteAttributeString( serializationContext, element, writer, this.MonikerAttributeName, qualifiedName );

			// close the open element that we've been writing
			writer.WriteEndElement();
		}

		#endregion // SERIALIZATION

		#endregion // OVERRIDES

		#region DomainClassXmlSerializer Members

		/// <summary>
		/// Serializes the Xml representation of a model element into the provided XmlWriter.
		/// </summary>
		/// <param name="serializationContext">Contextual information that is useful to the serializer. Never null.</param>
		/// <param name="element">An instance of 'PartShape'. Never null.</param>
		/// <param name="writer">XmlWriter into which 'element' should be serialized. Never null.</param>
		/// <param name="rootElementSettings">Non-null if this serializer is handling the root element of an XML file.
		/// This parameter identifies information about 1) Version and 2) Namespace handling that must be
		/// set on the root element as it is written to disk.</param>
		public override void Write( SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, RootElementSettings rootElementSettings )
		{
			Debug.Assert( serializationContext != null );
			if ( serializationContext == null )
			{
				throw new ArgumentNullException( "serializationContext" );
			}
			Debug.Assert( element != null );
			if ( element == null )
			{
				throw new ArgumentNullException( "element" );
			}
			Debug.Assert( writer != null );
			if ( writer == null )
			{
				throw new ArgumentNullException( "writer" );
			}

			// The schema namespace and the domain model namespace declarations are written only
			// when this shape is the root element of the file and a target namespace is set.
			// Nested shapes inherit them.
			if ( rootElementSettings != null && !string.IsNullOrEmpty( rootElementSettings.SchemaTargetNamespace ) )
			{
				// use the targetNamespace
				writer.WriteStartElement( this.XmlTagName, rootElementSettings.SchemaTargetNamespace );
				SerializationUtilities.WriteDomainModelNamespaces( serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace );
			}
			else
			{
				writer.WriteStartElement( this.XmlTagName );
			}

			if ( rootElementSettings != null && rootElementSettings.Version != null )
			{
				// The version is written with four components, for example 1.0.0.0. This would
				// throw if the version had fewer than four parts.
				writer.WriteAttributeString( "dslVersion", rootElementSettings.Version.ToString( 4 ) );
			}

			// write out 'Id'
			writer.WriteAttributeString( "Id", element.Id.ToString( "D", CultureInfo.CurrentCulture ) );

			base.WritePropertiesAsAttributes( serializationContext, element, writer );

			// Extension elements are written only for a root element. Read still accepts them in
			// any position.
			if ( rootElementSettings != null && !serializationContext.Result.Failed )
			{
				// write the extension elements
				WelraVioSerializationHelper.Instance.WriteExtensions( serializationContext, element, writer );
			}

			// Child elements are skipped after a failure, but the end tag is still written so the
			// XML stays well formed.
			if ( !serializationContext.Result.Failed )
			{
				base.WriteElements( serializationContext, element, writer );
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Calculates a simple, fully qualified name for the provided ModelElement instance.  This value
		/// is used as a moniker during model serialization.  This method is NOT to be localized so you
		/// should be careful to not change the format and plural/singular of property names.
		/// </summary>
		/// <param name="directory">Directory for accessing domain model serializers. Never null.</param>
		/// <param name="element">Element for which to calculate a qualified name. Never null.</param>
		/// <returns>A fully qualified name.</returns>
		public override string CalculateQualifiedName( DomainXmlSerializerDirectory directory, ModelElement element )
		{
			Debug.Assert( directory != null );
			if ( directory == null )
			{
				throw new ArgumentNullException( "directory" );
			}
			Debug.Assert( element != null );
			if ( element == null )
			{
				throw new ArgumentNullException( "element" );
			}

			PartShape e = element as PartShape;
			Debug.Assert( e != null, "Expecting an instance of PartShape!" );

			// The qualified name is just the Id in "D" form, which is unique per file. That is why
			// GetMonikerQualifier returns an empty string.
			return e.Id.ToString( "D", CultureInfo.CurrentCulture );
		}

		/// <summary>
		/// Gets a unique string value used to qualify a moniker that is pointing to 'element'.  Used
		/// when serializing a link to 'element' from another mode.
		/// </summary>
		/// <param name="directory">Directory for accessing domain model serializers. Never null.</param>
		/// <param name="element">Element for which to get a qualifier. Never null.</param>
		/// <returns>Unique string to qualify a moniker to 'element'.</returns>
		public override string GetMonikerQualifier( DomainXmlSerializerDirectory directory, ModelElement element )
		{
			Debug.Assert( directory != null );
			if ( directory == null )
			{
				throw new ArgumentNullException( "directory" );
			}
			Debug.Assert( element != null );
			if ( element == null )
			{
				throw new ArgumentNullException( "element" );
			}

			// no need for a qualifier since we have a fully qualified name that is unique per file
			return string.Empty;
		}

		#endregion  // DomainClassXmlSerializer Members
	}


	#endregion // PartShapeSerializer
}

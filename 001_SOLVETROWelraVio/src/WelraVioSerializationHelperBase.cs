namespace SOLVETRO.WelraVio
{
	using System;
	using System.Collections.Generic;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;

	#region WelraVioSerializationHelperBase class
	/// <summary>
	/// Helper class for serializing and deserializing WelraVio models.
	/// </summary>
	[CLSCompliant(true)]
	public abstract class WelraVioSerializationHelperBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		protected WelraVioSerializationHelperBase()
		{
		}

		/// <summary>
		/// Sets up serialization for a store that loads the WelraVio domain model.
		/// </summary>
		/// <param name="store">The store being initialized.</param>
		public virtual void InitializeSerialization(Store store)
		{
			if (store == null) throw new ArgumentNullException("store");
		}

		/// <summary>
		/// Returns a new map of the moniker resolvers of a store, keyed by domain model Id.
		/// </summary>
		/// <param name="store">The store whose resolvers are wanted.</param>
		public virtual IDictionary<Guid, IMonikerResolver> GetMonikerResolvers(Store store)
		{
			if (store == null) throw new ArgumentNullException("store");
			return new Dictionary<Guid, IMonikerResolver>();
		}

		/// <summary>
		/// Reads an attribute of the current element; null when it is absent.
		/// </summary>
		public virtual string ReadAttribute(SerializationContext serializationContext, ModelElement element, XmlReader reader, string attributeName)
		{
			return reader.GetAttribute(attributeName);
		}

		/// <summary>
		/// Writes an attribute of the current element.
		/// </summary>
		public virtual void WriteAttributeString(SerializationContext serializationContext, ModelElement element, XmlWriter writer, string attributeName, string value)
		{
			writer.WriteAttributeString(attributeName, value);
		}

		/// <summary>
		/// Reads the extension elements at the start of an element's children.
		/// </summary>
		public virtual void ReadExtensions(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		/// <summary>
		/// Writes the extension elements of an element.
		/// </summary>
		public virtual void WriteExtensions(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}
	}
	#endregion
}

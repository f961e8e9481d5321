namespace SOLVETRO.WelraVio
{
	using System;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;

	#region WelraVioSerializationBehaviorSerializationMessages class
	/// <summary>
	/// The messages the WelraVio serializers report into a serialization context.
	/// </summary>
	public static class WelraVioSerializationBehaviorSerializationMessages
	{
		/// <summary>Warning: the Id attribute is missing; a new Id was generated.</summary>
		public static void MissingId(SerializationContext serializationContext, XmlReader reader, Guid newId)
		{
		}

		/// <summary>Error: a property value cannot be parsed.</summary>
		public static void InvalidPropertyValue(SerializationContext serializationContext, XmlReader reader, string propertyName, Type propertyType, string value)
		{
		}

		/// <summary>A property value cannot be converted and is ignored.</summary>
		public static void IgnoredPropertyValue(SerializationContext serializationContext, XmlReader reader, string propertyName, Type propertyType, string value)
		{
		}

		/// <summary>An unexpected child element was skipped.</summary>
		public static void UnexpectedXmlElement(SerializationContext serializationContext, XmlReader reader)
		{
		}

		/// <summary>The moniker attribute is missing or empty.</summary>
		public static void MissingMoniker(SerializationContext serializationContext, XmlReader reader, string monikerAttributeName)
		{
		}

		/// <summary>Warning: a short form was found where the full relationship was expected.</summary>
		public static void ExpectingFullFormRelationship(SerializationContext serializationContext, XmlReader reader, Type relationshipType)
		{
		}

		/// <summary>A relationship has no target role player.</summary>
		public static void DanglingRelationship(SerializationContext serializationContext, XmlReader reader, string relationshipName)
		{
		}

		/// <summary>Error: no moniker can be written for an element of this class.</summary>
		public static void CannotMonikerizeElement(SerializationContext serializationContext, string className)
		{
		}
	}
	#endregion
}

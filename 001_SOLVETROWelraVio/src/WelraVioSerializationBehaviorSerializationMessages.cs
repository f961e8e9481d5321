namespace SOLVETRO.WelraVio
{
	using System;
	using System.Globalization;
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
			AddMessage(serializationContext, reader, SerializationMessageKind.Warning, "MissingId",
				string.Format(CultureInfo.CurrentCulture, "The element '{0}' has no Id; it was given the new Id {1}.", reader.LocalName, newId.ToString("D", CultureInfo.CurrentCulture)));
		}

		/// <summary>Error: a property value cannot be parsed. The read fails.</summary>
		public static void InvalidPropertyValue(SerializationContext serializationContext, XmlReader reader, string propertyName, Type propertyType, string value)
		{
			AddMessage(serializationContext, reader, SerializationMessageKind.Error, "InvalidPropertyValue",
				string.Format(CultureInfo.CurrentCulture, "The value '{0}' of '{1}' on the element '{2}' is not a valid {3}.", value, propertyName, reader.LocalName, propertyType.Name));
			serializationContext.Result.Failed = true;
		}

		/// <summary>Error: a property value cannot be converted and is ignored; reading goes on.</summary>
		public static void IgnoredPropertyValue(SerializationContext serializationContext, XmlReader reader, string propertyName, Type propertyType, string value)
		{
			AddMessage(serializationContext, reader, SerializationMessageKind.Error, "IgnoredPropertyValue",
				string.Format(CultureInfo.CurrentCulture, "The value '{0}' of '{1}' on the element '{2}' cannot be read as {3}; it is ignored.", value, propertyName, reader.LocalName, propertyType.Name));
		}

		/// <summary>Error: an unexpected child element; the caller skips it and reading goes on.</summary>
		public static void UnexpectedXmlElement(SerializationContext serializationContext, XmlReader reader)
		{
			AddMessage(serializationContext, reader, SerializationMessageKind.Error, "UnexpectedXmlElement",
				string.Format(CultureInfo.CurrentCulture, "The element '{0}' is not expected here; it is skipped.", reader.LocalName));
		}

		/// <summary>Error: the moniker attribute is missing or empty; the reference is dropped.</summary>
		public static void MissingMoniker(SerializationContext serializationContext, XmlReader reader, string monikerAttributeName)
		{
			AddMessage(serializationContext, reader, SerializationMessageKind.Error, "MissingMoniker",
				string.Format(CultureInfo.CurrentCulture, "The reference '{0}' has no '{1}'; it is dropped.", reader.LocalName, monikerAttributeName));
		}

		/// <summary>Warning: a short form was found where the full relationship was expected; it is still accepted.</summary>
		public static void ExpectingFullFormRelationship(SerializationContext serializationContext, XmlReader reader, Type relationshipType)
		{
			AddMessage(serializationContext, reader, SerializationMessageKind.Warning, "ExpectingFullFormRelationship",
				string.Format(CultureInfo.CurrentCulture, "The element '{0}' stands where a full {1} was expected; it is read as one.", reader.LocalName, relationshipType.Name));
		}

		/// <summary>Error: a relationship has no target role player.</summary>
		public static void DanglingRelationship(SerializationContext serializationContext, XmlReader reader, string relationshipName)
		{
			AddMessage(serializationContext, reader, SerializationMessageKind.Error, "DanglingRelationship",
				string.Format(CultureInfo.CurrentCulture, "The {0} link '{1}' has no target; it is dropped.", relationshipName, reader.LocalName));
		}

		/// <summary>Error: no moniker can be written for an element of this class. The write fails.</summary>
		public static void CannotMonikerizeElement(SerializationContext serializationContext, string className)
		{
			serializationContext.Result.AddMessage(new SerializationMessage(SerializationMessageKind.Error, "CannotMonikerizeElement",
				string.Format(CultureInfo.CurrentCulture, "No reference can be written to an element of the class {0}.", className),
				serializationContext.Location, 0, 0));
			serializationContext.Result.Failed = true;
		}

		/// <summary>Reports a message at the reader's place in the file.</summary>
		private static void AddMessage(SerializationContext serializationContext, XmlReader reader, SerializationMessageKind kind, string code, string message)
		{
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			serializationContext.Result.AddMessage(new SerializationMessage(kind, code, message, serializationContext.Location,
				lineInfo != null ? lineInfo.LineNumber : 0, lineInfo != null ? lineInfo.LinePosition : 0));
		}
	}
	#endregion
}

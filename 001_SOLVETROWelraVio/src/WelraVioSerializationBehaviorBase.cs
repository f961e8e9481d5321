namespace SOLVETRO.WelraVio
{
	using System;
	using Microsoft.VisualStudio.Modeling;

	#region WelraVioSerializationBehaviorBase class
	/// <summary>
	/// SerializationBehavior class for the WelraVio domain model.
	/// </summary>
	[global::System.CLSCompliant(true)]
	public abstract class WelraVioSerializationBehaviorBase
	{
		/// <summary>
		/// Adds the serializers of the WelraVio domain classes to a serializer directory, keyed by domain class Id.
		/// </summary>
		/// <param name="directory">The directory to fill.</param>
		public virtual void AddSerializers(DomainXmlSerializerDirectory directory)
		{
			if (directory == null) throw new ArgumentNullException("directory");
			directory.AddSerializer(Board.DomainClassId, new BoardSerializer());
			directory.AddSerializer(Element.DomainClassId, new ElementSerializer());
			directory.AddSerializer(Part.DomainClassId, new PartSerializer());
			directory.AddSerializer(StartEvent.DomainClassId, new StartEventSerializer());
			directory.AddSerializer(StopEvent.DomainClassId, new StopEventSerializer());
			directory.AddSerializer(BoardHasElements.DomainClassId, new BoardHasElementsSerializer());
			directory.AddSerializer(ElementReferencesTargetElement.DomainClassId, new ElementReferencesTargetElementSerializer());
			directory.AddSerializer(PartShape.DomainClassId, new PartShapeSerializer());
			directory.AddSerializer(StopEventShape.DomainClassId, new StopEventShapeSerializer());
			directory.AddSerializer(StartEventShape.DomainClassId, new StartEventShapeSerializer());
			directory.AddSerializer(FlowConnector.DomainClassId, new FlowConnectorSerializer());
			directory.AddSerializer(WelraVioDiagram.DomainClassId, new WelraVioDiagramSerializer());
		}
	}
	#endregion
}

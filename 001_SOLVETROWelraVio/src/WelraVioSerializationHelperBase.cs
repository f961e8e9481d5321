namespace SOLVETRO.WelraVio
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;

	#region WelraVioSerializationHelperBase class
	/// <summary>
	/// Helper class for serializing and deserializing WelraVio models.
	/// </summary>
	[CLSCompliant(true)]
	public abstract class WelraVioSerializationHelperBase
	{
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
			Dictionary<Guid, IMonikerResolver> resolvers = new Dictionary<Guid, IMonikerResolver>();
			resolvers.Add(WelraVioDomainModel.DomainModelId, new SimpleMonikerResolver(CreateDirectory()));
			return resolvers;
		}

		/// <summary>
		/// A directory of the serializers the serialization behavior lists.
		/// </summary>
		private static DomainXmlSerializerDirectory CreateDirectory()
		{
			DomainXmlSerializerDirectory directory = new DomainXmlSerializerDirectory();
			WelraVioSerializationBehavior.Instance.AddSerializers(directory);
			return directory;
		}

		/// <summary>
		/// Loads a board from a file into the partition, in a serialization transaction, and resolves the references read
		/// once loading ends. The messages are reported into the result; when it failed, nothing is loaded and null is returned.
		/// </summary>
		/// <param name="serializationResult">Receives the messages.</param>
		/// <param name="partition">The partition to load the board into.</param>
		/// <param name="fileName">The file to load.</param>
		public virtual Board LoadModel(SerializationResult serializationResult, Partition partition, string fileName)
		{
			if (serializationResult == null) throw new ArgumentNullException("serializationResult");
			if (partition == null) throw new ArgumentNullException("partition");
			if (fileName == null) throw new ArgumentNullException("fileName");
			SerializationContext serializationContext = new SerializationContext(CreateDirectory(), fileName, serializationResult);
			Board board = null;
			using (Transaction transaction = partition.Store.TransactionManager.BeginTransaction("Load model from " + fileName, true))
			{
				board = ReadRoot(serializationContext, partition, Board.DomainClassId) as Board;
				if (!serializationResult.Failed)
				{
					SerializationUtilities.ResolveMonikers(serializationContext, partition.Store, this.GetMonikerResolvers(partition.Store));
					transaction.Commit();
				}
			}
			return serializationResult.Failed ? null : board;
		}

		/// <summary>
		/// Saves a board to a file. The messages are reported into the result; when it failed, the file is not written.
		/// </summary>
		/// <param name="serializationResult">Receives the messages.</param>
		/// <param name="modelRoot">The board to save.</param>
		/// <param name="fileName">The file to write.</param>
		public virtual void SaveModel(SerializationResult serializationResult, Board modelRoot, string fileName)
		{
			if (serializationResult == null) throw new ArgumentNullException("serializationResult");
			if (modelRoot == null) throw new ArgumentNullException("modelRoot");
			if (fileName == null) throw new ArgumentNullException("fileName");
			WriteRoot(serializationResult, modelRoot, fileName);
		}

		/// <summary>
		/// Loads the diagram of a board from its diagram file (the designer keeps it beside the model file, as
		/// "&lt;file&gt;.diagram") in a serialization transaction. Without a file, the board gets a new diagram with a shape for
		/// each of its elements and flows. When the result failed (or the file shows another board), null is returned.
		/// </summary>
		/// <param name="serializationResult">Receives the messages.</param>
		/// <param name="partition">The partition the board is in.</param>
		/// <param name="diagramFileName">The diagram file to load.</param>
		/// <param name="modelRoot">The board the diagram presents.</param>
		public virtual WelraVioDiagram LoadDiagram(SerializationResult serializationResult, Partition partition, string diagramFileName, Board modelRoot)
		{
			if (serializationResult == null) throw new ArgumentNullException("serializationResult");
			if (partition == null) throw new ArgumentNullException("partition");
			if (diagramFileName == null) throw new ArgumentNullException("diagramFileName");
			if (modelRoot == null) throw new ArgumentNullException("modelRoot");
			SerializationContext serializationContext = new SerializationContext(CreateDirectory(), diagramFileName, serializationResult);
			WelraVioDiagram diagram = null;
			using (Transaction transaction = partition.Store.TransactionManager.BeginTransaction("Load diagram from " + diagramFileName, true))
			{
				if (File.Exists(diagramFileName))
				{
					diagram = ReadRoot(serializationContext, partition, WelraVioDiagram.DomainClassId) as WelraVioDiagram;
					if (diagram != null && !serializationResult.Failed && diagram.ModelElement != modelRoot)
					{
						serializationResult.AddMessage(new SerializationMessage(SerializationMessageKind.Error, "DiagramMismatch", "The diagram does not show the board " + modelRoot.Name + ".", diagramFileName, 0, 0));
						serializationResult.Failed = true;
					}
				}
				else
				{
					diagram = new WelraVioDiagram(partition);
					diagram.Associate(modelRoot);
					foreach (Element element in modelRoot.Element)
					{
						Diagram.FixUpDiagram(modelRoot, element);
					}
					foreach (Element element in modelRoot.Element)
					{
						foreach (ElementReferencesTargetElement flow in ElementReferencesTargetElement.GetLinksToTargetElement(element))
						{
							Diagram.FixUpDiagram(modelRoot, flow);
						}
					}
				}
				if (!serializationResult.Failed)
				{
					transaction.Commit();
				}
			}
			return serializationResult.Failed ? null : diagram;
		}

		/// <summary>
		/// Saves a diagram to its diagram file. The messages are reported into the result; when it failed, the file is not written.
		/// </summary>
		/// <param name="serializationResult">Receives the messages.</param>
		/// <param name="diagram">The diagram to save.</param>
		/// <param name="diagramFileName">The diagram file to write.</param>
		public virtual void SaveDiagram(SerializationResult serializationResult, WelraVioDiagram diagram, string diagramFileName)
		{
			if (serializationResult == null) throw new ArgumentNullException("serializationResult");
			if (diagram == null) throw new ArgumentNullException("diagram");
			if (diagramFileName == null) throw new ArgumentNullException("diagramFileName");
			WriteRoot(serializationResult, diagram, diagramFileName);
		}

		/// <summary>
		/// Reads the root element of the context's file with the serializer of the given class. An unexpected root element
		/// or bad XML is reported and fails the result; null when no root was read.
		/// </summary>
		private static ModelElement ReadRoot(SerializationContext serializationContext, Partition partition, Guid domainClassId)
		{
			SerializationResult serializationResult = serializationContext.Result;
			ModelElement root = null;
			try
			{
				using (XmlReader reader = XmlReader.Create(serializationContext.Location))
				{
					reader.MoveToContent();
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClassId);
					root = serializer.TryCreateInstance(serializationContext, reader, partition);
					if (root != null)
					{
						serializer.Read(serializationContext, root, reader);
					}
					else if (!serializationResult.Failed)
					{
						WelraVioSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						serializationResult.Failed = true;
					}
				}
			}
			catch (XmlException ex)
			{
				serializationResult.AddMessage(new SerializationMessage(SerializationMessageKind.Error, "XmlError", ex.Message, serializationContext.Location, ex.LineNumber, ex.LinePosition));
				serializationResult.Failed = true;
			}
			return root;
		}

		/// <summary>
		/// Writes an element as the root of a file. When the result failed, the file is not written.
		/// </summary>
		private static void WriteRoot(SerializationResult serializationResult, ModelElement root, string fileName)
		{
			SerializationContext serializationContext = new SerializationContext(CreateDirectory(), fileName, serializationResult);
			MemoryStream stream = new MemoryStream();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.Encoding = new UTF8Encoding(false);
			using (XmlWriter writer = XmlWriter.Create(stream, settings))
			{
				serializationContext.Directory.GetSerializer(root.GetDomainClass().Id).Write(serializationContext, root, writer, new RootElementSettings());
			}
			if (!serializationResult.Failed)
				File.WriteAllBytes(fileName, stream.ToArray());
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

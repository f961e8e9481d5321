// Stand-in for the Visual Studio modeling SDK (not available here): serializers of shapes, connectors and diagrams.
// A shape is written with its bounds, a moniker of the element it presents and its nested child shapes; a connector
// also with monikers of its two end shapes, which are joined once the whole diagram has been read.
namespace Microsoft.VisualStudio.Modeling.Diagrams
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;

    /// <summary>Reads and writes what every shape has: bounds, subject and nested child shapes.</summary>
    public abstract class ShapeElementSerializer : DomainClassXmlSerializer
    {
        private const string BoundsAttribute = "absoluteBounds";
        private const string NestedChildShapesTag = "nestedChildShapes";

        /// <summary>Stands for the reference a moniker is written for (the DSL's WriteMoniker wants one).</summary>
        private sealed class ReferenceSerializer : DomainRelationshipXmlSerializer
        {
        }

        internal static readonly DomainRelationshipXmlSerializer Reference = new ReferenceSerializer();

        protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            string bounds = reader.GetAttribute(BoundsAttribute);
            if (bounds == null) return;
            string[] parts = bounds.Split(',');
            double[] values = new double[4];
            for (int i = 0; i < values.Length; i++)
            {
                if (parts.Length != 4 || !double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                {
                    Fail(serializationContext, reader, "InvalidPropertyValue", "The bounds '" + bounds + "' are not four numbers.");
                    return;
                }
            }
            ((ShapeElement)element).AbsoluteBounds = new RectangleD(values[0], values[1], values[2], values[3]);
        }

        protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            RectangleD bounds = ((ShapeElement)element).AbsoluteBounds;
            writer.WriteAttributeString(BoundsAttribute, string.Join(", ", new string[]
            {
                bounds.Left.ToString("R", CultureInfo.InvariantCulture), bounds.Top.ToString("R", CultureInfo.InvariantCulture),
                bounds.Width.ToString("R", CultureInfo.InvariantCulture), bounds.Height.ToString("R", CultureInfo.InvariantCulture),
            }));
        }

        /// <summary>Reads the known children in any order; stops on an element it does not know (the caller reports it).</summary>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            ShapeElement shape = (ShapeElement)element;
            while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                if (reader.LocalName == NestedChildShapesTag)
                {
                    this.ReadNestedChildShapes(serializationContext, shape, reader);
                    continue;
                }
                if (this.ReadElement(serializationContext, shape, reader))
                    continue;
                Guid? subjectId = ReadMonikerId(serializationContext, reader, shape, PresentationViewsSubject.DomainClassId);
                if (subjectId == null) return;
                ModelElement subject = Resolve(serializationContext, reader, shape.Store, subjectId.Value, false);
                if (subject != null) shape.Associate(subject);
                SerializationUtilities.Skip(reader);
            }
        }

        /// <summary>Reads a child element a derived serializer knows; false if it knows none there.</summary>
        internal virtual bool ReadElement(SerializationContext serializationContext, ShapeElement shape, XmlReader reader)
        {
            return false;
        }

        private void ReadNestedChildShapes(SerializationContext serializationContext, ShapeElement parent, XmlReader reader)
        {
            if (reader.IsEmptyElement)
            {
                SerializationUtilities.Skip(reader);
                return;
            }
            SerializationUtilities.SkipToFirstChild(reader);
            while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                ModelElement child = null;
                DomainClassXmlSerializer serializer = FindSerializer(serializationContext, parent.Partition, reader.LocalName, false);
                if (serializer != null)
                    child = serializer.TryCreateInstance(serializationContext, reader, parent.Partition);
                ShapeElement childShape = child as ShapeElement;
                if (childShape == null)
                {
                    SerializationUtilities.Skip(reader);
                    continue;
                }
                parent.NestedChildShapes.Add(childShape);
                serializer.Read(serializationContext, childShape, reader);
            }
            SerializationUtilities.Skip(reader);
        }

        protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            ShapeElement shape = (ShapeElement)element;
            if (shape.ModelElement != null)
                WriteMoniker(serializationContext, shape.ModelElement, writer, shape);
            this.WriteMoreElements(serializationContext, shape, writer);
            if (shape.NestedChildShapes.Count == 0) return;
            writer.WriteStartElement(NestedChildShapesTag);
            foreach (ShapeElement child in shape.NestedChildShapes)
            {
                DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(child.GetDomainClass().Id);
                if (serializer == null) throw new InvalidOperationException("No serializer is registered for " + child.GetDomainClass().Name + ".");
                serializer.Write(serializationContext, child, writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>Writes the children a derived serializer adds after the subject's moniker.</summary>
        internal virtual void WriteMoreElements(SerializationContext serializationContext, ShapeElement shape, XmlWriter writer)
        {
        }

        internal static void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ShapeElement sourceShape)
        {
            DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(element.GetDomainClass().Id);
            if (serializer == null) throw new InvalidOperationException("No serializer is registered for " + element.GetDomainClass().Name + ".");
            serializer.WriteMoniker(serializationContext, element, writer, sourceShape, Reference);
        }

        /// <summary>
        /// The Id a moniker names, read by the serializer whose moniker tag the reader is on (it reports a missing or bad
        /// Id); null when the reader is not on a moniker it knows, Guid.Empty for a moniker it could not read.
        /// </summary>
        internal static Guid? ReadMonikerId(SerializationContext serializationContext, XmlReader reader, ShapeElement sourceShape, Guid relDomainClassId)
        {
            DomainClassXmlSerializer serializer = FindSerializer(serializationContext, sourceShape.Partition, reader.LocalName, true);
            if (serializer == null) return null;
            Moniker moniker = serializer.TryCreateMonikerInstance(serializationContext, reader, sourceShape, relDomainClassId, sourceShape.Partition);
            Guid id;
            return moniker != null && Guid.TryParse(moniker.MonikerKey.Key, out id) ? id : Guid.Empty;
        }

        internal static ModelElement Resolve(SerializationContext serializationContext, XmlReader reader, Store store, Guid id, bool shapes)
        {
            ModelElement element = store.ElementDirectory.GetElement(id);
            if (element == null || (shapes ? !(element is NodeShape) : element is ShapeElement))
            {
                // An Id the moniker's serializer could not read (Guid.Empty) has been reported by it already.
                if (id == Guid.Empty) serializationContext.Result.Failed = true;
                else Fail(serializationContext, reader, "UnresolvedMoniker", "The reference '" + id.ToString("D") + "' names no " + (shapes ? "node shape" : "model element") + " in the store.");
                return null;
            }
            return element;
        }

        /// <summary>Reports an error at the reader's place (or the file's) and fails the read.</summary>
        internal static void Fail(SerializationContext serializationContext, XmlReader reader, string code, string message)
        {
            IXmlLineInfo lineInfo = reader as IXmlLineInfo;
            serializationContext.Result.AddMessage(new SerializationMessage(SerializationMessageKind.Error, code, message, serializationContext.Location,
                lineInfo != null ? lineInfo.LineNumber : 0, lineInfo != null ? lineInfo.LinePosition : 0));
            serializationContext.Result.Failed = true;
        }

        /// <summary>The serializer of a loaded domain class whose element (or moniker) tag is the given one; shape classes for elements.</summary>
        internal static DomainClassXmlSerializer FindSerializer(SerializationContext serializationContext, Partition partition, string tag, bool moniker)
        {
            foreach (DomainClassInfo domainClass in partition.DomainDataDirectory.DomainClasses)
            {
                if (!moniker && !typeof(ShapeElement).IsAssignableFrom(domainClass.ImplementationClass)) continue;
                DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
                if (serializer != null && (moniker ? serializer.MonikerTagName : serializer.XmlTagName) == tag)
                    return serializer;
            }
            return null;
        }
    }

    public class NodeShapeSerializer : ShapeElementSerializer
    {
    }

    public class ImageShapeSerializer : NodeShapeSerializer
    {
    }

    /// <summary>Also writes a connector's two end shapes (as monikers in a nodes element); they are joined when the diagram has been read.</summary>
    public class BinaryLinkShapeSerializer : ShapeElementSerializer
    {
        private const string NodesTag = "nodes";

        internal override bool ReadElement(SerializationContext serializationContext, ShapeElement shape, XmlReader reader)
        {
            if (reader.LocalName != NodesTag) return false;
            List<Guid> ends = new List<Guid>();
            if (!reader.IsEmptyElement)
            {
                SerializationUtilities.SkipToFirstChild(reader);
                while (!reader.EOF && reader.NodeType == XmlNodeType.Element)
                {
                    Guid? end = ReadMonikerId(serializationContext, reader, shape, shape.GetDomainClass().Id);
                    if (end == null)
                    {
                        Fail(serializationContext, reader, "UnexpectedXmlElement", "The element '" + reader.LocalName + "' names no shape.");
                        return true;
                    }
                    ends.Add(end.Value);
                    SerializationUtilities.Skip(reader);
                }
            }
            SerializationUtilities.Skip(reader);
            if (ends.Count != 2)
                Fail(serializationContext, reader, "InvalidConnector", "A connector names " + ends.Count + " end shapes instead of two.");
            else
                ((BinaryLinkShape)shape).PendingEnds = ends.ToArray();
            return true;
        }

        internal override void WriteMoreElements(SerializationContext serializationContext, ShapeElement shape, XmlWriter writer)
        {
            BinaryLinkShape connector = (BinaryLinkShape)shape;
            if (connector.FromShape == null || connector.ToShape == null) return;
            writer.WriteStartElement(NodesTag);
            WriteMoniker(serializationContext, connector.FromShape, writer, connector);
            WriteMoniker(serializationContext, connector.ToShape, writer, connector);
            writer.WriteEndElement();
        }
    }

    /// <summary>Once a diagram's shapes have been read, joins each connector read with it to its two end shapes.</summary>
    public class DiagramSerializer : ShapeElementSerializer
    {
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            base.ReadElements(serializationContext, element, reader);
            JoinConnectors(serializationContext, (ShapeElement)element);
        }

        private static void JoinConnectors(SerializationContext serializationContext, ShapeElement parent)
        {
            foreach (ShapeElement child in parent.NestedChildShapes)
            {
                BinaryLinkShape connector = child as BinaryLinkShape;
                if (connector != null && connector.PendingEnds != null)
                {
                    NodeShape from = Resolve(serializationContext, null, child.Store, connector.PendingEnds[0], true) as NodeShape;
                    NodeShape to = Resolve(serializationContext, null, child.Store, connector.PendingEnds[1], true) as NodeShape;
                    if (from != null && to != null) connector.Connect(from, to);
                    connector.PendingEnds = null;
                }
                JoinConnectors(serializationContext, child);
            }
        }
    }
}

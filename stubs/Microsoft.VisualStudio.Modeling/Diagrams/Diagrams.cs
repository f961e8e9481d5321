// Stand-in for the Visual Studio modeling SDK's design surface (not available here): presentation elements, shapes,
// connectors, diagrams, their styles, fields and decorators. Painting is not rebuilt.
namespace Microsoft.VisualStudio.Modeling.Diagrams
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>The design surface's domain model: the links between model elements and the shapes that show them.</summary>
    public class CoreDesignSurfaceDomainModel : DomainModel
    {
        public static readonly Guid DomainModelId = new Guid("c4f2a5e0-7d1b-4b8e-8a2f-1e3d5b7c9f21");

        public CoreDesignSurfaceDomainModel(Store store)
            : base(store, DomainModelId)
        {
        }

        protected override Type[] GetGeneratedDomainModelTypes()
        {
            return new Type[] { typeof(PresentationViewsSubject), typeof(ParentShapeContainsNestedChildShapes) };
        }

        protected override DomainRolePlayerInfo[] GetGeneratedDomainRoles()
        {
            return new DomainRolePlayerInfo[]
            {
                new DomainRolePlayerInfo(typeof(PresentationViewsSubject), "Subject", PresentationViewsSubject.SubjectDomainRoleId),
                new DomainRolePlayerInfo(typeof(PresentationViewsSubject), "Presentation", PresentationViewsSubject.PresentationDomainRoleId),
                new DomainRolePlayerInfo(typeof(ParentShapeContainsNestedChildShapes), "ParentShape", ParentShapeContainsNestedChildShapes.ParentShapeDomainRoleId),
                new DomainRolePlayerInfo(typeof(ParentShapeContainsNestedChildShapes), "NestedChildShapes", ParentShapeContainsNestedChildShapes.NestedChildShapesDomainRoleId),
            };
        }

        public override ModelElement CreateElement(Partition partition, Type elementType, PropertyAssignment[] propertyAssignments)
        {
            // This stub refuses every element type; the SDK's design surface domain model creates
            // instances of its own concrete classes.
            throw new ArgumentException(elementType.Name + " is not a class of the design surface domain model.", "elementType");
        }

        public override ElementLink CreateElementLink(Partition partition, Type elementLinkType, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
        {
            if (elementLinkType == typeof(PresentationViewsSubject))
                return new PresentationViewsSubject(partition, roleAssignments, propertyAssignments);
            if (elementLinkType == typeof(ParentShapeContainsNestedChildShapes))
                return new ParentShapeContainsNestedChildShapes(partition, roleAssignments, propertyAssignments);
            throw new ArgumentException(elementLinkType.Name + " is not a relationship of the design surface domain model.", "elementLinkType");
        }

        public override System.Resources.ResourceManager ResourceManager
        {
            // Null in this stub, unlike the SDK, which gives the design surface's own resources.
            get { return null; }
        }
    }

    public abstract class PresentationElement : ModelElement
    {
        protected PresentationElement(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        /// <summary>The model element this presentation shows (its subject), or null.</summary>
        public ModelElement ModelElement
        {
            get { return DomainRoleInfo.GetLinkedElement(this, PresentationViewsSubject.PresentationDomainRoleId); }
        }

        /// <summary>Makes this presentation show the given subject (replacing the one it showed).</summary>
        public void Associate(ModelElement subject)
        {
            DomainRoleInfo.SetLinkedElement(this, PresentationViewsSubject.PresentationDomainRoleId, subject);
        }
    }

    /// <summary>Links a model element (the subject) to the presentation elements that show it.</summary>
    [DomainRelationship(IsEmbedding = false)]
    [DomainObjectId("5e0b7c3a-91d4-4f6e-b2a8-3c7d9e1f0a42")]
    public sealed class PresentationViewsSubject : ElementLink
    {
        public static readonly Guid DomainClassId = new Guid("5e0b7c3a-91d4-4f6e-b2a8-3c7d9e1f0a42");
        public static readonly Guid SubjectDomainRoleId = new Guid("8a1f2d6c-4b3e-4c71-9d05-e6f7a8b9c0d1");
        public static readonly Guid PresentationDomainRoleId = new Guid("b7c4e9a0-2d5f-4a18-8e63-1f0a2b3c4d5e");

        public PresentationViewsSubject(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
            : base(partition, roleAssignments, propertyAssignments)
        {
        }

        public PresentationElement Presentation { get { return (PresentationElement)DomainRoleInfo.GetRolePlayer(this, PresentationDomainRoleId); } }

        public static LinkedElementCollection<PresentationElement> GetPresentation(ModelElement subject)
        {
            return new LinkedElementCollection<PresentationElement>(subject, SubjectDomainRoleId);
        }

        public static ReadOnlyCollection<PresentationViewsSubject> GetLinksToPresentation(ModelElement subject)
        {
            return DomainRoleInfo.GetElementLinks<PresentationViewsSubject>(subject, SubjectDomainRoleId);
        }
    }

    /// <summary>Embeds the shapes nested in a parent shape (a diagram holds its shapes and connectors this way).</summary>
    [DomainRelationship(IsEmbedding = true)]
    [DomainObjectId("2c9e4f1b-7a3d-4e85-a6b0-d4c3e2f1a0b9")]
    public sealed class ParentShapeContainsNestedChildShapes : ElementLink
    {
        public static readonly Guid ParentShapeDomainRoleId = new Guid("f3a2b1c0-9e8d-4c7b-a6f5-0e1d2c3b4a59");
        public static readonly Guid NestedChildShapesDomainRoleId = new Guid("0d9c8b7a-6f5e-4d3c-b2a1-9f8e7d6c5b4a");

        public ParentShapeContainsNestedChildShapes(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
            : base(partition, roleAssignments, propertyAssignments)
        {
        }
    }

    public abstract class ShapeElement : PresentationElement
    {
        private RectangleD absoluteBounds;

        protected ShapeElement(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        public ShapeElement ParentShape
        {
            get { return (ShapeElement)DomainRoleInfo.GetLinkedElement(this, ParentShapeContainsNestedChildShapes.NestedChildShapesDomainRoleId); }
        }

        /// <summary>The shapes and connectors nested in this shape.</summary>
        public LinkedElementCollection<ShapeElement> NestedChildShapes
        {
            get { return new LinkedElementCollection<ShapeElement>(this, ParentShapeContainsNestedChildShapes.ParentShapeDomainRoleId); }
        }

        /// <summary>The diagram this shape is on (a diagram is on itself), or null.</summary>
        public Diagram Diagram
        {
            get
            {
                ShapeElement shape = this;
                while (shape != null && !(shape is Diagram)) shape = shape.ParentShape;
                return (Diagram)shape;
            }
        }

        public virtual IList<Decorator> Decorators { get { return new List<Decorator>(); } }
        public virtual IList<ShapeField> ShapeFields { get { return new List<ShapeField>(); } }
        protected virtual StyleSet ClassStyleSet { get { return null; } }

        /// <summary>The shape's bounds on its diagram (undoable).</summary>
        public virtual RectangleD AbsoluteBounds
        {
            // The bounds live in a private field with an undo delegate here, whereas in the SDK
            // they are a domain property of the shape held by the store.
            get { return this.absoluteBounds; }
            set
            {
                RectangleD old = this.absoluteBounds;
                this.Store.RecordUndo(delegate { this.absoluteBounds = old; });
                this.absoluteBounds = value;
            }
        }

        public virtual RectangleD AbsoluteBoundingBox { get { return this.AbsoluteBounds; } }

        protected StyleSet CreateClassStyleSet()
        {
            StyleSet styleSet = new StyleSet();
            this.InitializeResources(styleSet);
            return styleSet;
        }

        protected IList<ShapeField> CreateShapeFields()
        {
            List<ShapeField> fields = new List<ShapeField>();
            this.InitializeShapeFields(fields);
            return fields;
        }

        protected IList<Decorator> CreateDecorators()
        {
            List<Decorator> decorators = new List<Decorator>();
            this.InitializeDecorators(this.ShapeFields, decorators);
            return decorators;
        }

        protected virtual void InitializeResources(StyleSet classStyleSet) { }
        protected virtual void InitializeInstanceResources() { }
        protected virtual void InitializeShapeFields(IList<ShapeField> shapeFields) { }
        protected virtual void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators) { }
        public virtual void OnInitialize() { }

        public static Decorator FindDecorator(IList<Decorator> decorators, string name)
        {
            foreach (Decorator decorator in decorators)
            {
                if (decorator.Field != null && decorator.Field.Name == name) return decorator;
            }
            return null;
        }

        public static ShapeField FindShapeField(IList<ShapeField> fields, string name)
        {
            foreach (ShapeField field in fields)
            {
                if (field.Name == name) return field;
            }
            return null;
        }
    }

    public abstract class NodeShape : ShapeElement
    {
        private readonly List<PointD> connectionPoints = new List<PointD>();

        protected NodeShape(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        public virtual SizeD DefaultSize { get { return new SizeD(1, 1); } }

        /// <summary>The shape's size; its top left corner stays where it is.</summary>
        public SizeD Size
        {
            get { return new SizeD(this.AbsoluteBounds.Width, this.AbsoluteBounds.Height); }
            set { this.AbsoluteBounds = new RectangleD(this.AbsoluteBounds.Left, this.AbsoluteBounds.Top, value.Width, value.Height); }
        }

        public virtual bool HasConnectionPoints { get { return false; } }
        public virtual void EnsureConnectionPoints(LinkShape link) { }
        public IList<PointD> ConnectionPoints { get { return this.connectionPoints; } }
        protected void CreateConnectionPoint(PointD point) { this.connectionPoints.Add(point); }
        public virtual bool HasBackgroundGradient { get { return false; } }
        public virtual ShapeGeometry ShapeGeometry { get { return null; } }
        public virtual void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup) { }
    }

    public abstract class ImageShape : NodeShape
    {
        protected ImageShape(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        protected virtual System.Drawing.Image Image { get { return null; } }
    }

    public abstract class LinkShape : ShapeElement
    {
        protected LinkShape(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    /// <summary>A connector between two node shapes; its bounds span the centres of its two ends.</summary>
    public abstract class BinaryLinkShape : LinkShape
    {
        private NodeShape fromShape;
        private NodeShape toShape;

        protected BinaryLinkShape(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        /// <summary>The Ids of the end shapes read from a file, until the diagram's shapes have all been read.</summary>
        internal Guid[] PendingEnds;

        public NodeShape FromShape
        {
            get { return this.fromShape; }
            set { this.SetEnds(value, this.toShape); }
        }

        public NodeShape ToShape
        {
            get { return this.toShape; }
            set { this.SetEnds(this.fromShape, value); }
        }

        public void Connect(NodeShape fromShape, NodeShape toShape)
        {
            this.SetEnds(fromShape, toShape);
        }

        private void SetEnds(NodeShape from, NodeShape to)
        {
            NodeShape oldFrom = this.fromShape, oldTo = this.toShape;
            this.Store.RecordUndo(delegate { this.fromShape = oldFrom; this.toShape = oldTo; });
            this.fromShape = from;
            this.toShape = to;
        }

        /// <summary>Once joined to both ends, the box spanning their centres.</summary>
        public override RectangleD AbsoluteBounds
        {
            get
            {
                // Unlike the SDK, which takes a connector's bounds from its route, this stub spans
                // the two end centres: with a from centre at (1, 1) and a to centre at (3, 0) it
                // gives left 1, top 0, width 2 and height 1.
                if (this.fromShape == null || this.toShape == null) return base.AbsoluteBounds;
                PointD a = this.fromShape.AbsoluteBounds.Center, b = this.toShape.AbsoluteBounds.Center;
                return new RectangleD(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Abs(a.X - b.X), Math.Abs(a.Y - b.Y));
            }
            set { base.AbsoluteBounds = value; }
        }

        /// <summary>
        /// Does nothing in this stub; in the SDK this sets the decorators drawn at the connector's
        /// source and target ends.
        /// </summary>
        protected void SetDecorators(LinkDecorator sourceDecorator, SizeD sourceSize, LinkDecorator targetDecorator, SizeD targetSize, bool flag) { }
    }

    /// <summary>A diagram: the shape that presents a model element (the board) and holds the shapes of its children.</summary>
    public abstract class Diagram : ShapeElement
    {
        /// <summary>Space left between shapes placed side by side, in inches.</summary>
        private const double Spacing = 0.5;

        protected Diagram(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
            // The diagram's shape fields are set up before any child shape builds its decorators.
            IList<ShapeField> fields = this.ShapeFields;
        }

        protected virtual void OnChildConfiguring(ShapeElement child, bool createdDuringViewFixup) { }
        public virtual ICollection TargetToolboxItemFilterAttributes { get { return new object[0]; } }
        public virtual bool ShouldAutoPlaceChildShapes { get { return false; } }
        protected virtual ShapeElement CreateChildShape(ModelElement element) { return null; }
        protected virtual bool ShouldAddShapeForElement(ModelElement element) { return false; }
        public virtual void OnViewMouseEnter(DiagramPointEventArgs pointArgs) { }
        protected DiagramView ActiveDiagramView { get { return this.ActiveView; } }
        internal DiagramView ActiveView;
        protected virtual void Dispose(bool disposing) { }
        public void DoHitTest(PointD point, DiagramHitTestInfo hitTestInfo) { hitTestInfo.HitTest(this, point); }

        /// <summary>
        /// Gives each shape that presents <paramref name="existingParent"/> a child shape for <paramref name="newChild"/>, as its
        /// diagram's CreateChildShape chooses (unless it has one already): the shape presents the child, is placed beside its
        /// siblings and is configured by the diagram (a connector is joined to its ends there), then initialized.
        /// </summary>
        public static void FixUpDiagram(ModelElement existingParent, ModelElement newChild)
        {
            if (existingParent == null) throw new ArgumentNullException("existingParent");
            if (newChild == null) throw new ArgumentNullException("newChild");
            foreach (PresentationElement parentPresentation in PresentationViewsSubject.GetPresentation(existingParent))
            {
                ShapeElement parentShape = parentPresentation as ShapeElement;
                Diagram diagram = parentShape != null ? parentShape.Diagram : null;
                if (diagram == null || HasChildShape(parentShape, newChild) || !diagram.ShouldAddShapeForElement(newChild))
                    continue;
                ShapeElement shape = diagram.CreateChildShape(newChild);
                if (shape == null) continue;
                parentShape.NestedChildShapes.Add(shape);
                shape.Associate(newChild);
                NodeShape node = shape as NodeShape;
                if (node != null && diagram.ShouldAutoPlaceChildShapes)
                    node.AbsoluteBounds = PlaceBeside(parentShape, node);
                diagram.OnChildConfiguring(shape, false);
                shape.OnInitialize();
            }
        }

        private static bool HasChildShape(ShapeElement parentShape, ModelElement element)
        {
            foreach (PresentationElement presentation in PresentationViewsSubject.GetPresentation(element))
            {
                ShapeElement shape = presentation as ShapeElement;
                if (shape != null && shape.ParentShape == parentShape) return true;
            }
            return false;
        }

        /// <summary>Bounds for a new node shape right of the node shapes already in the parent, so none overlap.</summary>
        private static RectangleD PlaceBeside(ShapeElement parentShape, NodeShape node)
        {
            double left = Spacing;
            foreach (ShapeElement sibling in parentShape.NestedChildShapes)
            {
                if (sibling != node && sibling is NodeShape)
                    left = Math.Max(left, sibling.AbsoluteBounds.Right + Spacing);
            }
            return new RectangleD(left, Spacing, node.AbsoluteBounds.Width, node.AbsoluteBounds.Height);
        }
    }

    public class SwimlaneShape : ShapeElement
    {
        protected SwimlaneShape(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        public bool ForwardDragDropToParent { get { return false; } }
    }

    public class Compartment : ShapeElement
    {
        protected Compartment(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    public class StyleSet
    {
        /// <summary>
        /// These three do nothing in this stub, so no pen, brush or font setting is kept; in the
        /// SDK they change what the style set paints with.
        /// </summary>
        public void OverridePen(StyleSetResourceId penId, PenSettings settings) { }
        public void OverrideBrush(StyleSetResourceId brushId, BrushSettings settings) { }
        public void AddFont(StyleSetResourceId newFontId, StyleSetResourceId baseFontId, FontSettings settings) { }
    }

    public class StyleSetResourceId
    {
        /// <summary>
        /// Both arguments are ignored in this stub, whereas the SDK keeps the prefix and name to
        /// identify the resource.
        /// </summary>
        public StyleSetResourceId(string prefix, string name)
        {
        }
    }

    public static class DiagramPens
    {
        public static readonly StyleSetResourceId ShapeOutline = new StyleSetResourceId(string.Empty, "ShapeOutline");
        public static readonly StyleSetResourceId ConnectionLine = new StyleSetResourceId(string.Empty, "ConnectionLine");
    }

    public static class DiagramBrushes
    {
        public static readonly StyleSetResourceId ShapeBackground = new StyleSetResourceId(string.Empty, "ShapeBackground");
    }

    public static class DiagramFonts
    {
        public static readonly StyleSetResourceId ShapeText = new StyleSetResourceId(string.Empty, "ShapeText");
    }

    public class PenSettings
    {
        public float Width { get; set; }
    }

    public class BrushSettings
    {
        public System.Drawing.Color Color { get; set; }
    }

    public class FontSettings
    {
        public System.Drawing.FontStyle Style { get; set; }
        public float Size { get; set; }
    }

    public class ShapeGeometry
    {
    }

    public static class ShapeGeometries
    {
        public static readonly ShapeGeometry RoundedRectangle = new ShapeGeometry();
    }

    public enum BoundsFixupState
    {
    }

    public abstract class ShapeField
    {
        protected ShapeField(string fieldName)
        {
            this.Name = fieldName;
        }

        public string Name { get; private set; }
    }

    public class AnchoringBehavior
    {
        public double MinimumHeightInLines { get; set; }
        public double MinimumWidthInCharacters { get; set; }
    }

    public class TextField : ShapeField
    {
        private readonly AnchoringBehavior anchoringBehavior = new AnchoringBehavior();

        public TextField(string fieldName)
            : base(fieldName)
        {
        }

        public string DefaultText { get; set; }
        public bool DefaultFocusable { get; set; }
        public bool DefaultAutoSize { get; set; }
        public AnchoringBehavior AnchoringBehavior { get { return this.anchoringBehavior; } }
        public System.Windows.Forms.AccessibleStates DefaultAccessibleState { get; set; }
        public StyleSetResourceId DefaultFontId { get; set; }

        /// <summary>The text this field shows on the given shape: the current value of the property its decorator is bound to, else the default text.</summary>
        public string GetDisplayText(ShapeElement parentShape)
        {
            if (parentShape == null) throw new ArgumentNullException("parentShape");
            foreach (Decorator decorator in parentShape.Decorators)
            {
                if (decorator.Field == this && decorator.AssociatedProperty != null && parentShape.ModelElement != null)
                {
                    ModelElement subject = parentShape.ModelElement;
                    DomainPropertyInfo property = subject.Store.DomainDataDirectory.GetDomainProperty(decorator.AssociatedProperty.DomainPropertyId);
                    if (subject.GetDomainClass().IsDerivedFrom(property.DomainClass.Id))
                        return Convert.ToString(property.GetValue(subject), System.Globalization.CultureInfo.CurrentCulture);
                }
            }
            return this.DefaultText;
        }
    }

    public class AssociatedPropertyInfo
    {
        public AssociatedPropertyInfo(Guid domainPropertyId)
        {
            this.DomainPropertyId = domainPropertyId;
        }

        public Guid DomainPropertyId { get; private set; }
    }

    /// <summary>A field shown on a shape; with a property associated, it shows that property's value of the shape's subject.</summary>
    public abstract class Decorator
    {
        protected Decorator(ShapeField field)
        {
            this.Field = field;
        }

        public ShapeField Field { get; private set; }
        public bool RequiresHost { get { return false; } }
        public void ConfigureHostShape(ShapeElement parentShape) { }
        public ShapeElement GetHostShape(ShapeElement parentShape) { return null; }
        public void RepositionHostShape(ShapeElement hostShape) { }

        /// <summary>The domain property whose value this decorator shows, or null.</summary>
        internal AssociatedPropertyInfo AssociatedProperty { get; private set; }

        public void AssociateValueWith(Store store, AssociatedPropertyInfo propertyInfo)
        {
            this.AssociatedProperty = propertyInfo;
        }

        /// <summary>Would repaint the shapes that show the element; a field reads the bound value each time it is shown, so there is nothing to redraw here.</summary>
        public void UpdateDecoratorHostShapes(ModelElement element, Guid domainClassId)
        {
        }
    }

    public enum ShapeDecoratorPosition
    {
        Center,
        InnerBottomRight,
    }

    public class ShapeDecorator : Decorator
    {
        /// <summary>
        /// The position and offset are ignored in this stub; the SDK uses them to place the
        /// decorator on the shape.
        /// </summary>
        public ShapeDecorator(ShapeField field, ShapeDecoratorPosition position, PointD offset)
            : base(field)
        {
        }
    }

    public enum ConnectorDecoratorPosition
    {
        Center,
        SourceBottom,
        TargetBottom,
    }

    public class ConnectorDecorator : Decorator
    {
        /// <summary>
        /// The position, offset and flag are ignored in this stub; the SDK uses the position and
        /// offset to place the decorator along the connector.
        /// </summary>
        public ConnectorDecorator(ShapeField field, ConnectorDecoratorPosition position, PointD offset, bool flag)
            : base(field)
        {
        }
    }

    public class LinkDecorator
    {
        public static readonly LinkDecorator DecoratorHollowArrow = new LinkDecorator();
    }

    public struct PointD
    {
        public PointD(double x, double y)
            : this()
        {
            this.X = x;
            this.Y = y;
        }

        public static readonly PointD Empty = new PointD();

        public double X { get; private set; }
        public double Y { get; private set; }
    }

    public struct SizeD
    {
        public SizeD(double width, double height)
            : this()
        {
            this.Width = width;
            this.Height = height;
        }

        public double Width { get; private set; }
        public double Height { get; private set; }
    }

    public struct RectangleD
    {
        public RectangleD(double x, double y, double width, double height)
            : this()
        {
            this.Left = x;
            this.Top = y;
            this.Right = x + width;
            this.Bottom = y + height;
        }

        public double Left { get; private set; }
        public double Top { get; private set; }
        public double Right { get; private set; }
        public double Bottom { get; private set; }
        public double Width { get { return this.Right - this.Left; } }
        public double Height { get { return this.Bottom - this.Top; } }
        public PointD Center { get { return new PointD((this.Left + this.Right) / 2, (this.Top + this.Bottom) / 2); } }
    }

    /// <summary>Gives the image a resource holds (the DSL's resources hold Bitmaps).</summary>
    public static class ImageHelper
    {
        public static System.Drawing.Image GetImage(object resourceObject)
        {
            return resourceObject as System.Drawing.Image;
        }
    }

}

namespace Microsoft.VisualStudio.Modeling.Diagrams.ExtensionEnablement
{
    /// <summary>Marks the extension-enablement namespace of the design surface (nothing of it is used).</summary>
    public static class ExtensionEnablementNamespace
    {
    }
}

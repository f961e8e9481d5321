// Stand-in for the Visual Studio modeling SDK's design surface (not available here): presentation elements, shapes,
// connectors, diagrams, their styles, fields and decorators. Painting is not rebuilt.
namespace Microsoft.VisualStudio.Modeling.Diagrams
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Microsoft.VisualStudio.Modeling;

    /// <summary>The design surface's domain model.</summary>
    [DomainObjectId("c4f2a5e0-7d1b-4b8e-8a2f-1e3d5b7c9f21")]
    public class CoreDesignSurfaceDomainModel : DomainModel
    {
        public static readonly Guid DomainModelId = new Guid("c4f2a5e0-7d1b-4b8e-8a2f-1e3d5b7c9f21");

        public CoreDesignSurfaceDomainModel(Store store)
            : base(store, DomainModelId)
        {
        }

        public override ModelElement CreateElement(Partition partition, Type elementType, PropertyAssignment[] propertyAssignments)
        {
            throw new ArgumentException(elementType.Name + " is not a class of the design surface domain model.", "elementType");
        }

        public override ElementLink CreateElementLink(Partition partition, Type elementLinkType, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
        {
            throw new ArgumentException(elementLinkType.Name + " is not a relationship of the design surface domain model.", "elementLinkType");
        }

        public override System.Resources.ResourceManager ResourceManager
        {
            get { return null; }
        }
    }

    public abstract class PresentationElement : ModelElement
    {
        protected PresentationElement(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    /// <summary>Links a model element (the subject) to the presentation elements that show it.</summary>
    public class PresentationViewsSubject
    {
        public PresentationElement Presentation { get { return null; } }

        public static LinkedElementCollection<PresentationElement> GetPresentation(ModelElement subject)
        {
            return null;
        }

        public static ReadOnlyCollection<PresentationViewsSubject> GetLinksToPresentation(ModelElement subject)
        {
            return new ReadOnlyCollection<PresentationViewsSubject>(new PresentationViewsSubject[0]);
        }
    }

    public abstract class ShapeElement : PresentationElement
    {
        protected ShapeElement(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        public ModelElement ModelElement { get { return null; } }
        public ShapeElement ParentShape { get { return null; } }
        public Diagram Diagram { get { return null; } }
        public virtual IList<Decorator> Decorators { get { return new List<Decorator>(); } }
        public virtual IList<ShapeField> ShapeFields { get { return new List<ShapeField>(); } }
        protected virtual StyleSet ClassStyleSet { get { return null; } }
        public virtual RectangleD AbsoluteBoundingBox { get { return new RectangleD(); } }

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
        public SizeD Size { get; set; }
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

    public abstract class BinaryLinkShape : LinkShape
    {
        protected BinaryLinkShape(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        public NodeShape FromShape { get; set; }
        public NodeShape ToShape { get; set; }

        public void Connect(NodeShape fromShape, NodeShape toShape)
        {
            this.FromShape = fromShape;
            this.ToShape = toShape;
        }

        protected void SetDecorators(LinkDecorator sourceDecorator, SizeD sourceSize, LinkDecorator targetDecorator, SizeD targetSize, bool flag) { }
    }

    public abstract class Diagram : ShapeElement
    {
        protected Diagram(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        protected virtual void OnChildConfiguring(ShapeElement child, bool createdDuringViewFixup) { }
        public virtual ICollection TargetToolboxItemFilterAttributes { get { return new object[0]; } }
        public virtual bool ShouldAutoPlaceChildShapes { get { return false; } }
        protected virtual ShapeElement CreateChildShape(ModelElement element) { return null; }
        protected virtual bool ShouldAddShapeForElement(ModelElement element) { return false; }
        public virtual void OnViewMouseEnter(DiagramPointEventArgs pointArgs) { }
        protected DiagramView ActiveDiagramView { get { return null; } }
        protected virtual void Dispose(bool disposing) { }
        public void DoHitTest(PointD point, DiagramHitTestInfo hitTestInfo) { }
        public static void FixUpDiagram(ModelElement existingParent, ModelElement newChild) { }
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
        public void OverridePen(StyleSetResourceId penId, PenSettings settings) { }
        public void OverrideBrush(StyleSetResourceId brushId, BrushSettings settings) { }
        public void AddFont(StyleSetResourceId newFontId, StyleSetResourceId baseFontId, FontSettings settings) { }
    }

    public class StyleSetResourceId
    {
        public StyleSetResourceId(string prefix, string name)
        {
            this.Prefix = prefix;
            this.Name = name;
        }

        public string Prefix { get; private set; }
        public string Name { get; private set; }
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
        ViewFixup,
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
    }

    public class AssociatedPropertyInfo
    {
        public AssociatedPropertyInfo(Guid domainPropertyId)
        {
            this.DomainPropertyId = domainPropertyId;
        }

        public Guid DomainPropertyId { get; private set; }
    }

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
        public void AssociateValueWith(Store store, AssociatedPropertyInfo propertyInfo) { }
        public void UpdateDecoratorHostShapes(ModelElement element, Guid domainClassId) { }
    }

    public enum ShapeDecoratorPosition
    {
        Center,
        InnerBottomRight,
    }

    public class ShapeDecorator : Decorator
    {
        public ShapeDecorator(ShapeField field, ShapeDecoratorPosition position, PointD offset)
            : base(field)
        {
        }
    }

    public enum ConnectorDecoratorPosition
    {
        Center,
        SourceBottom,
    }

    public class ConnectorDecorator : Decorator
    {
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

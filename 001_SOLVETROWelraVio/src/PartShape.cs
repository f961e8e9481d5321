using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
namespace SOLVETRO.WelraVio
{
    /// <summary>
    /// The PartShape element.
    /// </summary>
    [DisplayNameResource("SOLVETRO.WelraVio.PartShape.DisplayName", typeof(SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
    [DescriptionResource("SOLVETRO.WelraVio.PartShape.Description", typeof(SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
    [DomainObjectId("b84b14c8-b56c-4e88-9c1a-fc1f9778b3b5")]
    [DomainModelOwner(typeof(WelraVioDomainModel))]
    [CLSCompliant(true)]
    public class PartShape : NodeShape
    {
        #region Constructor, domain class Id
        /// <summary>
        /// Domain class Id for PartShape.
        /// </summary>
		public static readonly Guid DomainClassId = new Guid(0xb84b14c8, 0xb56c, 0x4e88, 0x9c, 0x1a, 0xfc, 0x1f, 0x97, 0x78, 0xb3, 0xb5);
        
        /// <summary>
        /// PartShape _store constructor
        /// </summary>
        public PartShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(PartShape.DomainClassId) : null, propertyAssignments)
		{
        }

        /// <summary>
        /// PartShape _partition constructor
        /// </summary>
        public PartShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
		{
        }
        #endregion
        #region ClassStyleSet override
        /// <summary>
        /// One style set serves every PartShape; the fonts and brushes added in InitializeResources
        /// are shared by all instances.
        /// </summary>
        private static StyleSet classStyleSet;
        /// <summary>
        /// Get the StyleSet for all shapes of this class
        /// </summary>
        protected override StyleSet ClassStyleSet
        {
            get 
            {
                if (classStyleSet == null)
                {
                   classStyleSet = this.CreateClassStyleSet();
                }
                return classStyleSet; 
            }
        }
		#endregion
		#region ShapeFields override
		private static IList<ShapeField> shapeFields;
		/// <summary>
		/// Return the Graphics.Net ShapeField that are
		/// used to represent the DSL properties that make up the shape.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			// Built once and shared; InitializeShapeFields therefore runs for the first instance
			// only.
			get { return shapeFields ?? (shapeFields = this.CreateShapeFields()); }
		}
        #endregion
        #region DecoratorsInitialized event
        private static EventHandler decoratorsInitialized;
        /// <summary>
        /// Raised when the Decorators collection has been initialized for a PartShape.
        /// </summary>
        public static event EventHandler DecoratorsInitialized
        {
            // The handler is combined into a new delegate and published with a compare-exchange,
            // retrying until no other thread changed the field in between.
            add
            {
                EventHandler currentHandler, comp;
                EventHandler newHandler = value;
                do
                {
                    currentHandler = decoratorsInitialized;
                    comp = (EventHandler)Delegate.Combine(currentHandler, newHandler);
                }
                while (System.Threading.Interlocked.CompareExchange<EventHandler>(ref decoratorsInitialized, comp, currentHandler) != currentHandler);
            }
            // Removal uses the same retry loop as add; removing an unknown handler leaves the list
            // unchanged.
            remove
            {
                EventHandler currentHandler, comp;
                EventHandler removeHandler = value;
                do
                {
                    currentHandler = decoratorsInitialized;
                    comp = (EventHandler)Delegate.Remove(currentHandler, removeHandler);
                }
                while (System.Threading.Interlocked.CompareExchange<EventHandler>(ref decoratorsInitialized, comp, currentHandler) != currentHandler);
            }
        }
        #endregion
        #region Decorators override
        private static IList<Decorator> decorators;
        /// <summary>
        /// Return the Graphics.Net Decorators associated with a PartShape
        /// </summary>
        public override IList<Decorator> Decorators
        {
            get 
            {
                if (decorators == null)
                {
                    decorators = this.CreateDecorators();
                    // The event fires only once per class, when the shared decorator list is first
                    // built.
                    if (decoratorsInitialized != null)
                    {
                        decoratorsInitialized(this, EventArgs.Empty);
                    }
                }
                return decorators; 
            }
        }
        /// <summary>
        /// Find a decorator on PartShape
        /// </summary>
        public static Decorator FindPartShapeDecorator(string decoratorName)
        {
            // Returns null until some PartShape has read Decorators.
            if (decorators == null) return null;
            return ShapeElement.FindDecorator(decorators, decoratorName);
        }
        #endregion
		#region OnInitialize override
		/// <summary>
		/// PartShape initialization.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();

			// Configure Host Shapes
			foreach (Decorator decorator in Decorators)
			{
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}
		#endregion
        /// <summary>
        /// Get default size for PartShape
        /// </summary>
        public override SizeD DefaultSize
        {
            // Size in inches: 1.5 wide by 1.0 high.
            get { return new SizeD(1.5, 1.0); }
        }
        /// <summary>
        /// Called to initialize resources for instances of this class.
        /// </summary>
        /// <param name="classStyleSet">Class style set. Use OverridePen or OverrideBrush to modify resources for this class.</param>
        protected override void InitializeResources(StyleSet classStyleSet)
        {
            // PartShape specific resources
            base.InitializeResources(classStyleSet);
            PenSettings outlinePen = new PenSettings();
  		    outlinePen.Width = 0.02f;
  		    classStyleSet.OverridePen(DiagramPens.ShapeOutline, outlinePen);
            // Silver is the base colour; HasBackgroundGradient returning true draws it as a
            // gradient rather than a flat fill.
            BrushSettings backgroundBrushSettings = new BrushSettings();
            backgroundBrushSettings.Color = Color.FromKnownColor(KnownColor.Silver);
            classStyleSet.OverrideBrush(DiagramBrushes.ShapeBackground, backgroundBrushSettings);
            FontSettings fontSettings = new FontSettings();
            fontSettings.Style = FontStyle.Bold;
            // Font sizes are in inches: 0.1388… is 10/72, i.e. 10 points, matching the "Bold10"
            // id.
            fontSettings.Size = (float)0.1388888888888889;
            // The resource id registered here is the one the name field looks up by DefaultFontId;
            // the two strings must stay identical.
            classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextBold10"), DiagramFonts.ShapeText, fontSettings);
            fontSettings = new FontSettings();
            fontSettings.Style = FontStyle.Italic;
            // 0.1111… is 8/72, i.e. 8 points, matching the "Italic8" id.
            fontSettings.Size = (float)0.1111111111111111;
            classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextItalic8"), DiagramFonts.ShapeText, fontSettings);
        }
        /// <summary>
        /// Specifies whether the background of the PartShape has a gradient fill.
        /// </summary>
        public override bool HasBackgroundGradient
        {
            get
            {
                return true;
            }
        }
        #region Connection Point Code
        /// <summary>
        /// Specifies whether the borders of the PartShape have any connection points.
        /// </summary>
        public override bool HasConnectionPoints
        {
            get { return true; }
        }
        /// <summary>
        /// Ensures that the PartShape's connection points exist.<br/>
        /// If there are no connection points yet, one is created
        /// in the middle of each side of the shape.
        /// </summary>
        /// <remarks>Connection points owned by links can be added as a result of 
        /// creating new links.  To force creation of all connection points 
        /// call <see cref="Microsoft.VisualStudio.Modeling.Diagrams.NodeShape.AddConnectors"/>.</remarks>
        /// <param name="link">Link for which a connection point is required.</param>
        public override void EnsureConnectionPoints(LinkShape link)
        {
            // Points are created only while the shape has none, so repeated calls add no
            // duplicates.
            if (ConnectionPoints.Count == 0)
            {
                // Positions are absolute and taken at creation time; later resizes do not move
                // them here.
                RectangleD bounds = this.AbsoluteBoundingBox;
                CreateConnectionPoint(new PointD(bounds.Center.X, bounds.Bottom)); // Bottom
                CreateConnectionPoint(new PointD(bounds.Center.X, bounds.Top)); // Top
                CreateConnectionPoint(new PointD(bounds.Left, bounds.Center.Y)); // Left
                CreateConnectionPoint(new PointD(bounds.Right, bounds.Center.Y)); // Right
            }
        }
        #endregion
        /// <summary>
        /// The built in shape geometry the designer uses to draw the shape.
        /// </summary>
        public override ShapeGeometry ShapeGeometry
        {
            get
            {
                return ShapeGeometries.RoundedRectangle;
            }
        }
        /// <summary>
        /// Initializes ShapeFields on the shape or its assembled children.
        /// </summary>
        /// <param name="shapeFields">List of shape fields.</param>
        protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
        {
            base.InitializeShapeFields(shapeFields);
            // NameDecorator - TextField
			TextField nameDecorator = new TextField("NameDecorator");
			nameDecorator.DefaultText = global::SOLVETRO.WelraVio.WelraVioDomainModel.SingletonResourceManager.GetString("PartShapeNameDecoratorDefaultText");
			nameDecorator.DefaultFocusable = true;
			nameDecorator.DefaultAutoSize = true;
			nameDecorator.AnchoringBehavior.MinimumHeightInLines = 1;
			nameDecorator.AnchoringBehavior.MinimumWidthInCharacters = 1;
			nameDecorator.DefaultAccessibleState = AccessibleStates.Invisible;
			// Refers to the font added under "ShapeTextBold10" in InitializeResources.
			nameDecorator.DefaultFontId = new StyleSetResourceId("", "ShapeTextBold10");
			shapeFields.Add(nameDecorator);
            // PartTypeDecorator - TextField
			TextField partTypeDecorator = new TextField("PartTypeDecorator");
			partTypeDecorator.DefaultText = global::SOLVETRO.WelraVio.WelraVioDomainModel.SingletonResourceManager.GetString("PartShapePartTypeDecoratorDefaultText");
			partTypeDecorator.DefaultFocusable = true;
			partTypeDecorator.DefaultAutoSize = true;
			partTypeDecorator.AnchoringBehavior.MinimumHeightInLines = 1;
			partTypeDecorator.AnchoringBehavior.MinimumWidthInCharacters = 1;
			partTypeDecorator.DefaultAccessibleState = AccessibleStates.Invisible;
			// Refers to the font added under "ShapeTextItalic8" in InitializeResources.
			partTypeDecorator.DefaultFontId = new StyleSetResourceId("", "ShapeTextItalic8");
			shapeFields.Add(partTypeDecorator);
        }
        /// <summary>
        /// Creates decorators to the shape.
        /// </summary>
        /// <param name="shapeFields">List of shape fields to reference in the creation of the decorators.</param>
        /// <param name="decorators">List of decorators to add new decorators to.</param>
        protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
        {
            base.InitializeDecorators(shapeFields, decorators);
            // NameDecorator [TextField]
			ShapeField nameDecoratorShapeField = ShapeElement.FindShapeField(shapeFields, "NameDecorator");
			// The name sits in the centre and the type in the inner bottom-right corner, both with
			// no offset.
			Decorator nameDecoratorDecorator = new ShapeDecorator(nameDecoratorShapeField, ShapeDecoratorPosition.Center, PointD.Empty);
			decorators.Add(nameDecoratorDecorator);
            // PartTypeDecorator [TextField]
			ShapeField partTypeDecoratorShapeField = ShapeElement.FindShapeField(shapeFields, "PartTypeDecorator");
			Decorator partTypeDecoratorDecorator = new ShapeDecorator(partTypeDecoratorShapeField, ShapeDecoratorPosition.InnerBottomRight, PointD.Empty);
			decorators.Add(partTypeDecoratorDecorator);
        }
		#region OnBoundsFixup override
		/// <summary>
		/// Called after the main bounds update phase. This allows a shape to adjust its bounds as a result of child shape size adjustment.
		/// </summary>
		public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);

			// Decorators
			if (iteration == 0)
			{
				foreach (Decorator decorator in Decorators)
				{
					if (decorator.RequiresHost)
					{
						decorator.RepositionHostShape(decorator.GetHostShape(this));
					}
				}
			}
		}
		#endregion
    }
}

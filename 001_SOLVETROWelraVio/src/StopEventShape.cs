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
    /// The StopEventShape element.
    /// </summary>
    [DisplayNameResource("SOLVETRO.WelraVio.StopEventShape.DisplayName", typeof(SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
    [DescriptionResource("SOLVETRO.WelraVio.StopEventShape.Description", typeof(SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
    [DomainObjectId("2e0ad3a4-124a-4457-9592-7896be8532de")]
    [DomainModelOwner(typeof(WelraVioDomainModel))]
    [CLSCompliant(true)]
    public class StopEventShape : ImageShape
    {
        #region Constructor, domain class Id
        /// <summary>
        /// Domain class Id for StopEventShape.
        /// </summary>
		public static readonly Guid DomainClassId = new Guid(0x2e0ad3a4, 0x124a, 0x4457, 0x95, 0x92, 0x78, 0x96, 0xbe, 0x85, 0x32, 0xde);
        
        /// <summary>
        /// StopEventShape _store constructor
        /// </summary>
        public StopEventShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartitionForClass(StopEventShape.DomainClassId) : null, propertyAssignments)
		{
        }

        /// <summary>
        /// StopEventShape _partition constructor
        /// </summary>
        public StopEventShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
		{
        }
        #endregion
        #region ClassStyleSet override
        /// <summary>
        /// One style set serves every StopEventShape, so resource overrides made in
        /// InitializeResources apply to all instances of the class.
        /// </summary>
        private static StyleSet classStyleSet;
        /// <summary>
        /// Get the StyleSet for all shapes of this class
        /// </summary>
        protected override StyleSet ClassStyleSet
        {
            get 
            {
                // The null check is not locked; two threads arriving together could each build a
                // style set, and the last one stored wins.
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
			// Built once on first access and then shared by all instances; later per-instance
			// changes to the list affect every StopEventShape.
			get { return shapeFields ?? (shapeFields = this.CreateShapeFields()); }
		}
        #endregion
        #region DecoratorsInitialized event
        private static EventHandler decoratorsInitialized;
        /// <summary>
        /// Raised when the Decorators collection has been initialized for a StopEventShape.
        /// </summary>
        public static event EventHandler DecoratorsInitialized
        {
            // The handler is combined into a new delegate and published with a compare-exchange,
            // retrying whenever another thread swapped the field in between, so concurrent
            // subscriptions are never lost.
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
            // Removal uses the same retry loop as add; removing a handler that was never added
            // leaves the list unchanged.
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
        /// Return the Graphics.Net Decorators associated with a StopEventShape
        /// </summary>
        public override IList<Decorator> Decorators
        {
            get 
            {
                if (decorators == null)
                {
                    decorators = this.CreateDecorators();
                    // The event fires only once per class, on the first read that builds the list;
                    // handlers subscribed later never see it.
                    if (decoratorsInitialized != null)
                    {
                        decoratorsInitialized(this, EventArgs.Empty);
                    }
                }
                return decorators; 
            }
        }
        /// <summary>
        /// Find a decorator on StopEventShape
        /// </summary>
        public static Decorator FindStopEventShapeDecorator(string decoratorName)
        {
            // Returns null until some instance has read Decorators, because the shared list is
            // built lazily there.
            if (decorators == null) return null;
            return ShapeElement.FindDecorator(decorators, decoratorName);
        }
        #endregion
        /// <summary>
        /// Called to initialize resources for instances of this class.
        /// </summary>
        /// <param name="classStyleSet">Class style set. Use OverridePen or OverrideBrush to modify resources for this class.</param>
        protected override void InitializeResources(StyleSet classStyleSet)
        {
            // StopEventShape specific resources
            base.InitializeResources(classStyleSet);
            // Outline width is in diagram units (inches), so 0.02 is roughly two pixels at 96 dpi.
            PenSettings outlinePen = new PenSettings();
  		    outlinePen.Width = 0.02f;
  		    classStyleSet.OverridePen(DiagramPens.ShapeOutline, outlinePen);
        }
        #region Connection Point Code
        /// <summary>
        /// Specifies whether the borders of the StopEventShape have any connection points.
        /// </summary>
        public override bool HasConnectionPoints
        {
            get { return true; }
        }
        /// <summary>
        /// Ensures that the StopEventShape's connection points exist.<br/>
        /// If there are no connection points yet, one is created
        /// in the middle of each side of the shape.
        /// </summary>
        /// <remarks>Connection points owned by links can be added as a result of 
        /// creating new links.  To force creation of all connection points 
        /// call <see cref="Microsoft.VisualStudio.Modeling.Diagrams.NodeShape.AddConnectors"/>.</remarks>
        /// <param name="link">Link for which a connection point is required.</param>
        public override void EnsureConnectionPoints(LinkShape link)
        {
            // Points are created only while the shape has none, so calling again after links exist
            // adds no duplicates.
            if (ConnectionPoints.Count == 0)
            {
                // Positions are absolute, taken from the bounds at creation time; points are not
                // moved here if the shape is later resized.
                RectangleD bounds = this.AbsoluteBoundingBox;
                CreateConnectionPoint(new PointD(bounds.Center.X, bounds.Bottom)); // Bottom
                CreateConnectionPoint(new PointD(bounds.Center.X, bounds.Top)); // Top
                CreateConnectionPoint(new PointD(bounds.Left, bounds.Center.Y)); // Left
                CreateConnectionPoint(new PointD(bounds.Right, bounds.Center.Y)); // Right
            }
        }
        #endregion
		/// <summary>
		/// Image for the shape, taken from the domain model's resources.
		/// </summary>
		protected override Image Image
		{
		    get
		    {
		        global::System.Resources.ResourceManager resources = global::SOLVETRO.WelraVio.WelraVioDomainModel.SingletonResourceManager;
		        // The resource key must match the entry name in the domain model resources
		        // exactly.
		        return ImageHelper.GetImage(resources.GetObject("StopEventShapeImage"));
		    }
		}
    }
}

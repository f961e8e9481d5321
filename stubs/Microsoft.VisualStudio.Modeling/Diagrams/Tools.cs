// Stand-in for the Visual Studio modeling SDK (not available here): the designer's view of a diagram and its client
// view, the toolbox the view takes its tool from, hit testing, mouse actions and the connect action. The designer
// window, the mouse and the toolbox window are not rebuilt: a drag is given as its two points.
namespace Microsoft.VisualStudio.Modeling.Diagrams
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;

    /// <summary>The designer's view of a diagram: the client view the mouse acts in and the toolbox it takes tools from.</summary>
    public class DiagramView
    {
        /// <summary>Shows the diagram in a new view, which becomes the diagram's active view.</summary>
        public DiagramView(Diagram diagram)
        {
            if (diagram == null) throw new ArgumentNullException("diagram");
            this.DiagramClientView = new DiagramClientView();
            diagram.ActiveView = this;
        }

        public DiagramClientView DiagramClientView { get; private set; }
        public IToolboxService Toolbox { get; set; }

        /// <summary>Whether the toolbox's selected item carries a filter with the given string.</summary>
        public bool SelectedToolboxItemSupportsFilterString(string filter)
        {
            ToolboxItem item = this.Toolbox == null ? null : this.Toolbox.GetSelectedToolboxItem();
            if (item == null) return false;
            foreach (object attribute in item.Filter)
            {
                ToolboxItemFilterAttribute filterAttribute = attribute as ToolboxItemFilterAttribute;
                if (filterAttribute != null && filterAttribute.FilterString == filter) return true;
            }
            return false;
        }
    }

    /// <summary>The part of a view the mouse acts in; it holds the mouse action in force.</summary>
    public class DiagramClientView
    {
        private MouseAction activeMouseAction;

        internal DiagramClientView()
        {
        }

        /// <summary>The mouse action in force; setting another one deactivates the one that was in force.</summary>
        public MouseAction ActiveMouseAction
        {
            get { return this.activeMouseAction; }
            set
            {
                MouseAction old = this.activeMouseAction;
                if (old == value) return;
                this.activeMouseAction = value;
                if (old != null) old.Deactivate();
            }
        }
    }

    /// <summary>
    /// The toolbox the designer's view takes its tool from: it holds the selected item (with its filters) and drops it once
    /// the item is reported used. Managing items and categories is the toolbox window's, not rebuilt.
    /// </summary>
    public class DiagramToolbox : IToolboxService
    {
        private ToolboxItem selectedItem;

        public ToolboxItem GetSelectedToolboxItem() { return this.selectedItem; }
        public ToolboxItem GetSelectedToolboxItem(IDesignerHost host) { return this.selectedItem; }
        public void SetSelectedToolboxItem(ToolboxItem toolboxItem) { this.selectedItem = toolboxItem; }
        public void SelectedToolboxItemUsed() { this.selectedItem = null; }

        CategoryNameCollection IToolboxService.CategoryNames { get { throw new NotSupportedException(); } }
        string IToolboxService.SelectedCategory { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        void IToolboxService.AddCreator(ToolboxItemCreatorCallback creator, string format) { throw new NotSupportedException(); }
        void IToolboxService.AddCreator(ToolboxItemCreatorCallback creator, string format, IDesignerHost host) { throw new NotSupportedException(); }
        void IToolboxService.AddLinkedToolboxItem(ToolboxItem toolboxItem, IDesignerHost host) { throw new NotSupportedException(); }
        void IToolboxService.AddLinkedToolboxItem(ToolboxItem toolboxItem, string category, IDesignerHost host) { throw new NotSupportedException(); }
        void IToolboxService.AddToolboxItem(ToolboxItem toolboxItem) { throw new NotSupportedException(); }
        void IToolboxService.AddToolboxItem(ToolboxItem toolboxItem, string category) { throw new NotSupportedException(); }
        ToolboxItem IToolboxService.DeserializeToolboxItem(object serializedObject) { throw new NotSupportedException(); }
        ToolboxItem IToolboxService.DeserializeToolboxItem(object serializedObject, IDesignerHost host) { throw new NotSupportedException(); }
        ToolboxItemCollection IToolboxService.GetToolboxItems() { throw new NotSupportedException(); }
        ToolboxItemCollection IToolboxService.GetToolboxItems(IDesignerHost host) { throw new NotSupportedException(); }
        ToolboxItemCollection IToolboxService.GetToolboxItems(string category) { throw new NotSupportedException(); }
        ToolboxItemCollection IToolboxService.GetToolboxItems(string category, IDesignerHost host) { throw new NotSupportedException(); }
        bool IToolboxService.IsSupported(object serializedObject, IDesignerHost host) { throw new NotSupportedException(); }
        bool IToolboxService.IsSupported(object serializedObject, ICollection filterAttributes) { throw new NotSupportedException(); }
        bool IToolboxService.IsToolboxItem(object serializedObject) { throw new NotSupportedException(); }
        bool IToolboxService.IsToolboxItem(object serializedObject, IDesignerHost host) { throw new NotSupportedException(); }
        void IToolboxService.Refresh() { throw new NotSupportedException(); }
        void IToolboxService.RemoveCreator(string format) { throw new NotSupportedException(); }
        void IToolboxService.RemoveCreator(string format, IDesignerHost host) { throw new NotSupportedException(); }
        void IToolboxService.RemoveToolboxItem(ToolboxItem toolboxItem) { throw new NotSupportedException(); }
        void IToolboxService.RemoveToolboxItem(ToolboxItem toolboxItem, string category) { throw new NotSupportedException(); }
        object IToolboxService.SerializeToolboxItem(ToolboxItem toolboxItem) { throw new NotSupportedException(); }
        bool IToolboxService.SetCursor() { throw new NotSupportedException(); }
    }

    public class DiagramEventArgs : EventArgs
    {
    }

    public class DiagramPointEventArgs : DiagramEventArgs
    {
        public DiagramPointEventArgs(DiagramClientView diagramClientView)
        {
            this.DiagramClientView = diagramClientView;
        }

        public DiagramClientView DiagramClientView { get; private set; }
    }

    /// <summary>What a hit test found: a shape.</summary>
    public class DiagramItem
    {
        public DiagramItem(ShapeElement shape)
        {
            this.Shape = shape;
        }

        public ShapeElement Shape { get; private set; }
    }

    /// <summary>The result of a hit test in a client view.</summary>
    public class DiagramHitTestInfo
    {
        public DiagramHitTestInfo(DiagramClientView view)
        {
        }

        public DiagramItem HitDiagramItem { get; private set; }

        /// <summary>Finds the innermost node shape of the diagram whose bounds hold the point; on bare diagram, the diagram.</summary>
        internal void HitTest(Diagram diagram, PointD point)
        {
            ShapeElement hit = diagram;
            for (ShapeElement inner = FindChild(hit, point); inner != null; inner = FindChild(hit, point))
                hit = inner;
            this.HitDiagramItem = new DiagramItem(hit);
        }

        private static ShapeElement FindChild(ShapeElement parent, PointD point)
        {
            foreach (ShapeElement child in parent.NestedChildShapes)
            {
                RectangleD bounds = child.AbsoluteBoundingBox;
                if (child is NodeShape && point.X >= bounds.Left && point.X <= bounds.Right && point.Y >= bounds.Top && point.Y <= bounds.Bottom)
                    return child;
            }
            return null;
        }
    }

    public class PaintFeedbackArgs
    {
    }

    /// <summary>What the mouse does in a client view while it is the view's active mouse action.</summary>
    public class MouseAction : IDisposable
    {
        public delegate void MouseActionDeactivatedEventHandler(object sender, DiagramEventArgs e);

        public event MouseActionDeactivatedEventHandler MouseActionDeactivated;

        /// <summary>Called by the client view when another action (or none) takes this one's place.</summary>
        internal void Deactivate()
        {
            MouseActionDeactivatedEventHandler handler = this.MouseActionDeactivated;
            if (handler != null) handler(this, new DiagramEventArgs());
        }

        public void Dispose() { }
    }

    /// <summary>The mouse action that draws a connection from the shape the mouse goes down on to the one it goes up on.</summary>
    public class ConnectAction : MouseAction
    {
        protected ConnectAction(Diagram diagram, bool flag)
        {
            this.Diagram = diagram;
        }

        protected Diagram Diagram { get; private set; }

        /// <summary>The shape the mouse went down on during a drag; null otherwise.</summary>
        protected ShapeElement MouseDownHitShape { get; private set; }

        public virtual System.Windows.Forms.Cursor GetCursor(System.Windows.Forms.Cursor currentCursor, DiagramClientView diagramClientView, PointD mousePosition)
        {
            return currentCursor;
        }

        protected virtual ConnectionType[] GetConnectionTypes(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
        {
            return new ConnectionType[0];
        }

        /// <summary>
        /// A drag with this action: the mouse goes down at the source point and up at the target point. The first connection
        /// type that can join the two shapes hit creates the connection, in one transaction. The drag ends the action (it
        /// leaves the client view), whether a connection was made or not. Gives whether one was made.
        /// </summary>
        public bool Drag(DiagramClientView diagramClientView, PointD sourcePoint, PointD targetPoint)
        {
            if (diagramClientView == null) throw new ArgumentNullException("diagramClientView");
            try
            {
                this.MouseDownHitShape = this.HitTest(diagramClientView, sourcePoint);
                ShapeElement target = this.HitTest(diagramClientView, targetPoint);
                foreach (ConnectionType connectionType in this.GetConnectionTypes(this.MouseDownHitShape, target))
                {
                    string connectionWarning = string.Empty;
                    if (!connectionType.CanCreateConnection(this.MouseDownHitShape, target, ref connectionWarning)) continue;
                    using (Transaction transaction = this.Diagram.Store.TransactionManager.BeginTransaction("Create connection"))
                    {
                        connectionType.CreateConnection(this.MouseDownHitShape, target, new PaintFeedbackArgs());
                        transaction.Commit();
                    }
                    return true;
                }
                return false;
            }
            finally
            {
                this.MouseDownHitShape = null;
                if (diagramClientView.ActiveMouseAction == this) diagramClientView.ActiveMouseAction = null;
            }
        }

        private ShapeElement HitTest(DiagramClientView diagramClientView, PointD point)
        {
            DiagramHitTestInfo hitTestInfo = new DiagramHitTestInfo(diagramClientView);
            this.Diagram.DoHitTest(point, hitTestInfo);
            return hitTestInfo.HitDiagramItem.Shape;
        }
    }

    /// <summary>A kind of connection a connect action can draw; the stand-in adds no rules of its own to a DSL's.</summary>
    public abstract class ConnectionType
    {
        public virtual bool CanCreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, ref string connectionWarning)
        {
            return true;
        }

        public virtual bool IsValidSourceAndTarget(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
        {
            return false;
        }

        public virtual void CreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, PaintFeedbackArgs paintFeedbackArgs) { }
    }
}

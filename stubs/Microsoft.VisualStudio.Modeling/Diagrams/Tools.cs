// Stand-in for the Visual Studio modeling SDK (not available here): the designer's view, mouse actions and the
// connect action. The designer window and the mouse are not rebuilt.
namespace Microsoft.VisualStudio.Modeling.Diagrams
{
    using System;
    using System.Collections.Generic;
    using Microsoft.VisualStudio.Modeling;

    public class DiagramView
    {
        public bool SelectedToolboxItemSupportsFilterString(string filter) { return false; }
        public System.Drawing.Design.IToolboxService Toolbox { get { return null; } }
    }

    public class DiagramClientView
    {
        public MouseAction ActiveMouseAction { get; set; }
    }

    public class DiagramEventArgs : EventArgs
    {
    }

    public class DiagramPointEventArgs : DiagramEventArgs
    {
        public DiagramClientView DiagramClientView { get { return null; } }
    }

    public class DiagramItem
    {
        public ShapeElement Shape { get { return null; } }
    }

    public class DiagramHitTestInfo
    {
        public DiagramHitTestInfo(DiagramClientView view) { }
        public DiagramItem HitDiagramItem { get { return null; } }
    }

    public class PaintFeedbackArgs
    {
    }

    public class MouseAction : IDisposable
    {
        public delegate void MouseActionDeactivatedEventHandler(object sender, DiagramEventArgs e);

        public event MouseActionDeactivatedEventHandler MouseActionDeactivated;

        protected void OnMouseActionDeactivated(DiagramEventArgs e)
        {
            MouseActionDeactivatedEventHandler handler = this.MouseActionDeactivated;
            if (handler != null) handler(this, e);
        }

        public void Dispose() { }
    }

    public class ConnectAction : MouseAction
    {
        protected ConnectAction(Diagram diagram, bool flag)
        {
            this.Diagram = diagram;
        }

        protected Diagram Diagram { get; private set; }
        protected ShapeElement MouseDownHitShape { get { return null; } }

        public virtual System.Windows.Forms.Cursor GetCursor(System.Windows.Forms.Cursor currentCursor, DiagramClientView diagramClientView, PointD mousePosition)
        {
            return currentCursor;
        }

        protected virtual ConnectionType[] GetConnectionTypes(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
        {
            return new ConnectionType[0];
        }
    }

    public abstract class ConnectionType
    {
        protected ConnectionType() { }

        public virtual bool CanCreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, ref string connectionWarning)
        {
            return false;
        }

        public virtual bool IsValidSourceAndTarget(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
        {
            return false;
        }

        public virtual void CreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, PaintFeedbackArgs paintFeedbackArgs) { }
    }
}

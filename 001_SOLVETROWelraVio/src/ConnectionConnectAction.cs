namespace SOLVETRO.WelraVio
{
	#region ConnectionConnectAction class
	/// <summary>
	/// Drag tool for drawing ElementReferencesTargetElement links on a diagram; its single
	/// connection type delegates validation to ElementReferencesTargetElementBuilder.
	/// </summary>
	internal class ConnectionConnectAction : Microsoft.VisualStudio.Modeling.Diagrams.ConnectAction
	{
		#region Member variables
		private Microsoft.VisualStudio.Modeling.Diagrams.ConnectionType[] connectionTypes;
		#endregion // Member variables

		#region Constructors
		/// <summary>
		/// Create a ConnectionConnectAction
		/// </summary>
		public ConnectionConnectAction(Microsoft.VisualStudio.Modeling.Diagrams.Diagram diagram)
			: base(diagram, true)
		{
		}
		#endregion // Constructors

		#region Base overrides
		public override System.Windows.Forms.Cursor GetCursor(System.Windows.Forms.Cursor currentCursor, Microsoft.VisualStudio.Modeling.Diagrams.DiagramClientView diagramClientView, Microsoft.VisualStudio.Modeling.Diagrams.PointD mousePosition)
		{
			// Find whether we should show a special bad cursor, even though
			// the base might be telling us to show a good one.
			if (this.MouseDownHitShape == null &&
				currentCursor != System.Windows.Forms.Cursors.No)
			{
				// Hit-tests the point under the mouse to find the shape a connection would start
				// from before any button is pressed.
				Microsoft.VisualStudio.Modeling.Diagrams.DiagramHitTestInfo hitTestInfo = new Microsoft.VisualStudio.Modeling.Diagrams.DiagramHitTestInfo(diagramClientView);
				this.Diagram.DoHitTest(mousePosition, hitTestInfo);
				// A hit on bare diagram gives the diagram shape itself, whose model element then
				// goes through the same source check.
				Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement mouseDownShape = hitTestInfo.HitDiagramItem.Shape;
				// GetConnectionTypes always returns a one-element array, so index 0 is the only
				// connection type.
				Microsoft.VisualStudio.Modeling.Diagrams.ConnectionType connectionType = this.GetConnectionTypes(mouseDownShape, null)[0];
				string connectionWarning = string.Empty;
				// In practice the current cursor will be Cursors.No already if the
				// connection cannot be drawn. But since we don't have control we can't
				// be sure, so we do the additional check here.
				if (!connectionType.CanCreateConnection(mouseDownShape, null, ref connectionWarning))
				{
					return System.Windows.Forms.Cursors.No;
				}
			}
			return base.GetCursor(currentCursor, diagramClientView, mousePosition);
		}
		protected override Microsoft.VisualStudio.Modeling.Diagrams.ConnectionType[] GetConnectionTypes(Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement sourceShapeElement, Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement targetShapeElement)
		{
			// The array is built once per action and reused on every later call, whatever shapes
			// are passed.
			if (connectionTypes == null)
			{
				connectionTypes = new Microsoft.VisualStudio.Modeling.Diagrams.ConnectionType[]{new ConnectionConnectionType()};
			}
			return connectionTypes;
		}
		#endregion // Base overrides
		
		#region ConnectionConnectionTypeBase class
		private class ConnectionConnectionTypeBase : Microsoft.VisualStudio.Modeling.Diagrams.ConnectionType
		{
			protected ConnectionConnectionTypeBase()
			{
			}
			
			#region Utility functions
			/// <summary>
			/// This method is used to transform the initial shapeElement into its 'true' container
			/// in the case where the initial shape is one of the link shapes used in the dsl
			/// to show pass-through containment, such as the compartments in a ClassShape.
			/// See <see cref="Microsoft.VisualStudio.Modeling.Diagrams.SwimlaneShape.ForwardDragDropToParent"/>
			/// for more details. Since this method may modify the method parameter, callers
			/// should rely on the return value exclusively after calling.
			/// </summary>
			/// <param name="shape">Shape to check.</param>
			/// <returns>ShapeElement</returns>
			private static Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement RemovePassThroughShapes(Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shape)
			{
				// Compartments pass the drag through, so the owning shape stands for the link end.
				if (shape is Microsoft.VisualStudio.Modeling.Diagrams.Compartment)
				{
					return shape.ParentShape;
				}

				Microsoft.VisualStudio.Modeling.Diagrams.SwimlaneShape swimLaneShape = shape as Microsoft.VisualStudio.Modeling.Diagrams.SwimlaneShape;
				// Only swimlanes marked ForwardDragDropToParent are replaced by their parent;
				// other swimlanes stay as the link end.
				if (swimLaneShape != null && swimLaneShape.ForwardDragDropToParent)
				{
					return shape.ParentShape;
				}
				return shape;
			}
			#endregion // Utility functions
			public override bool CanCreateConnection(Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement sourceShapeElement, Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement targetShapeElement, ref string connectionWarning)
			{
				bool retVal = true;
				if (sourceShapeElement == null)
					throw new System.ArgumentNullException("sourceShapeElement");
				// The parameter is reassigned here, so later lines see the container shape, not
				// the shape that was hit.
				sourceShapeElement = RemovePassThroughShapes(sourceShapeElement);
				Microsoft.VisualStudio.Modeling.ModelElement sourceModelElement = sourceShapeElement.ModelElement;
				// A shape with no model element stands in for one, so the builder still receives a
				// non-null candidate and rejects it by type.
				if (sourceModelElement == null)
					sourceModelElement = sourceShapeElement;
				Microsoft.VisualStudio.Modeling.ModelElement targetModelElement = null;
				if (targetShapeElement != null)
				{
					targetShapeElement = RemovePassThroughShapes(targetShapeElement);
					targetModelElement = targetShapeElement.ModelElement;
					if (targetModelElement == null)
						targetModelElement = targetShapeElement;
				}
				// The base rules run first; the domain check is reached only if they pass, and a
				// base refusal is returned unchanged.
				if (retVal = base.CanCreateConnection(sourceShapeElement, targetShapeElement, ref connectionWarning))
				{
					if (targetShapeElement == null)
					{
						// No target, so we can generally accept the source
						return ElementReferencesTargetElementBuilder.CanAcceptSource(sourceModelElement);
					}
					return ElementReferencesTargetElementBuilder.CanAcceptSourceAndTarget(sourceModelElement, targetModelElement);
				}
				return retVal;
			}

			public override bool IsValidSourceAndTarget(Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement sourceShapeElement, Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement targetShapeElement)
			{
				// We already checked in CanCreateConnection, so this is just
				// a stub override to match the method modifier of the base class
				// which allows override.
				return true;
			}
			public override void CreateConnection(Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement sourceShapeElement, Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement targetShapeElement, Microsoft.VisualStudio.Modeling.Diagrams.PaintFeedbackArgs paintFeedbackArgs)
			{
				if (sourceShapeElement == null)
					throw new System.ArgumentNullException("sourceShapeElement");
				if (targetShapeElement == null)
					throw new System.ArgumentNullException("targetShapeElement");
				// Uses the same pass-through and fallback rules as CanCreateConnection, so the
				// link joins the elements that were validated.
				sourceShapeElement = RemovePassThroughShapes(sourceShapeElement);
				targetShapeElement = RemovePassThroughShapes(targetShapeElement);
				Microsoft.VisualStudio.Modeling.ModelElement sourceModelElement = sourceShapeElement.ModelElement;
				if (sourceModelElement == null)
					sourceModelElement = sourceShapeElement;
				Microsoft.VisualStudio.Modeling.ModelElement targetModelElement = targetShapeElement.ModelElement;
				if (targetModelElement == null)
					targetModelElement = targetShapeElement;
				// The returned link is discarded; Connect already created it from its two role
				// players.
				ElementReferencesTargetElementBuilder.Connect(sourceModelElement, targetModelElement);
			}
		}
		#endregion // ConnectionConnectionTypeBase class
		
		#region ConnectionConnectionType class
		private class ConnectionConnectionType : ConnectionConnectAction.ConnectionConnectionTypeBase
		{
			public ConnectionConnectionType()
			{
			}
		}
		#endregion // ConnectionConnectionType class
	}
	#endregion // ConnectionConnectAction class
}

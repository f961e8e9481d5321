using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;
using System.ComponentModel;
using Microsoft.VisualStudio.Modeling.Design;
using System.Drawing.Design;
using Microsoft.VisualStudio.Modeling.Diagrams.ExtensionEnablement;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#region Diagram

namespace SOLVETRO.WelraVio
{
	/// <summary>
	/// The diagram for the DSL.
	/// </summary>
	[CLSCompliant(true)]
	[DomainObjectId("9743fda2-8838-48c7-80d9-c151d013ff15")]
	[DomainModelOwner(typeof(WelraVioDomainModel))]
	[DisplayNameResource("SOLVETRO.WelraVio.WelraVioDiagram.DisplayName", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
	[DescriptionResource("SOLVETRO.WelraVio.WelraVioDiagram.Description", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
	public class WelraVioDiagram : Diagram
	{
      #region Constructor

	
		/// <summary>
		/// WelraVioDiagram domain class constructor.
		/// </summary>
		/// <param name="store">The Store in which this Diagram will be created.</param>
		/// <param name="propertyAssignments">Initial property assignments.</param>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated")]
		public WelraVioDiagram(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), propertyAssignments)
		{
		}

		/// <summary>
		/// WelraVioDiagram domain class constructor.
		/// Generally called from views that can create models based on diagrams (i.e., <see cref='T:Microsoft.VisualStudio.Modeling.Diagrams.DiagramView'/> or subclasses).
		/// </summary>
		/// <param name="partition">Partition into which this diagram should be placed.</param>
		/// <param name="propertyAssignments">Initial property assignments.</param>
		public WelraVioDiagram(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
        #endregion

        #region Private/protected

        /// <summary>
        /// Only toolbox items tagged with this filter string show while this diagram is active.
        /// </summary>
        private static global::System.ComponentModel.ToolboxItemFilterAttribute[] toolboxFilters = new global::System.ComponentModel.ToolboxItemFilterAttribute[] { new global::System.ComponentModel.ToolboxItemFilterAttribute("WelraVio.1.0", global::System.ComponentModel.ToolboxItemFilterType.Require) };
		
		/// <summary>
		/// Domain Class Id for WelraVioDiagram.
		/// This property is obsolete.Use DomainClassInfo instead.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Generated code.")]
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x9743fda2, 0x8838, 0x48c7, 0x80, 0xd9, 0xc1, 0x51, 0xd0, 0x13, 0xff, 0x15);

		/// <summary>
		/// Indicates whether the active mouse action is being changed by this diagram.
		/// </summary>
		private bool changingMouseAction;

		/// <summary>
		/// Mouse action used to draw connections.
		/// </summary>
		private ConnectionConnectAction connectionConnectAction;

		/// <summary>
		/// Called when a new child shape is added.
		/// </summary>
		/// <param name="child">Created child shape.</param>
		/// <param name="createdDuringViewFixup">Indicates whether action was triggered by view fixup.</param>
		protected override void OnChildConfiguring(ShapeElement child, bool createdDuringViewFixup)
		{
			// Connectors are joined to their end shapes here instead of the base configuration, so
			// both ends must already have shapes on this diagram.
			Microsoft.VisualStudio.Modeling.Diagrams.BinaryLinkShape connector = child as Microsoft.VisualStudio.Modeling.Diagrams.BinaryLinkShape;
			if (connector != null) 
			{
				NodeShape source, target;
				GetSourceAndTargetForConnector(connector, out source, out target);
				// In release builds the assert is skipped, so Connect is called with whatever was
				// found, including null ends.
				Debug.Assert(source != null && target != null, "Unable to find source and target shapes for connector.");
							
				connector.Connect(source, target);
			}
			else 
			{
				base.OnChildConfiguring(child, createdDuringViewFixup);
			}
		}

		/// <summary>
		/// Gets the source and target shapes for a connector with cached values.
		/// </summary>
		/// <param name="connector">Connector shape.</param>
		/// <param name="sourceShape">Cached source shape.</param>
		/// <param name="targetShape">Cached target shape.</param>
		internal void GetSourceAndTargetForConnector(Microsoft.VisualStudio.Modeling.Diagrams.BinaryLinkShape connector, out NodeShape sourceShape, out NodeShape targetShape)
		{
			sourceShape = null;
			targetShape = null;

			// Both outputs were just set to null, so this branch always runs; the per-end null
			// checks let a cached shape take priority over the lookup.
			if (sourceShape == null || targetShape == null)
			{
				NodeShape[] endpoints = GetEndShapesForConnector(connector);

				if (sourceShape == null)
				{
					sourceShape = endpoints[0];
				}

				if (targetShape == null)
				{
					targetShape = endpoints[1];
				}
			}
		}

		/// <summary>
		/// Helper method that retrieves the source and target shapes for a connector. 
		/// </summary>
		/// <param name="connector">The connector shape.</param>
		/// <returns>An array of the source and target shapes.</returns>
		/// <remarks>The array will contain nulls if either or both shapes cannot be found.</remarks>
		private NodeShape[] GetEndShapesForConnector(Microsoft.VisualStudio.Modeling.Diagrams.BinaryLinkShape connector)
		{
			ElementLink link = connector.ModelElement as ElementLink;

			NodeShape sourceShape = null;
			NodeShape targetShape = null;

			if (link != null)
			{
				ReadOnlyCollection<ModelElement> linkedElements = link.LinkedElements;

				// A binary link always has exactly two role players, source first and target
				// second; any other count leaves both ends null.
				if (linkedElements.Count == 2)
				{
					Diagram thisDiagram = this.Diagram;
					LinkedElementCollection<Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement> pels = Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(linkedElements[0]);

					foreach (Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement pel in pels)
					{
						NodeShape shape = pel as NodeShape;
						// An element can be shown on more than one diagram; only a shape on this
						// diagram may be an endpoint, otherwise the connector would join shapes
						// across diagrams.
						if (shape != null && shape.Diagram == thisDiagram)
						{
							sourceShape = shape;
							break;
						}
					}

					pels = Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(linkedElements[1]);
					foreach (Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement pel in pels)
					{
						NodeShape shape = pel as NodeShape;
						if (shape != null && shape.Diagram == thisDiagram)
						{
							targetShape = shape;
							break;
						}
					}
				}
			}

			// Either entry may be null when an end has no shape on this diagram; callers must
			// check before connecting.
			return new Microsoft.VisualStudio.Modeling.Diagrams.NodeShape[] { sourceShape, targetShape };
		}

		private static Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;

		/// <summary>
		/// Returns the StyleSet for this diagram.
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				// One StyleSet is shared by all instances of this diagram class and is built on
				// first use; the check is not locked, so two threads could both build it.
				if (classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}

		private static IList<ShapeField> shapeFields;

		/// <summary>
		/// Returns the default ShapeFields for this diagram.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				// Built once per class on first access and shared by every diagram instance, like
				// the style set above.
				if (shapeFields == null)
				{
					shapeFields = CreateShapeFields();
				}
				return shapeFields;
			}
		}

		/// <summary>
		/// Returns the toolbox filter attributes that identify toolbox items this diagram supports.
		/// </summary>
		public override ICollection TargetToolboxItemFilterAttributes
		{
			get
			{
				return toolboxFilters;
			}
		}

		/// <summary>
		/// Child shapes are placed automatically.
		/// </summary>
		public override bool ShouldAutoPlaceChildShapes
		{
			get
			{
				return true;
			}
		}


		/// <summary>
		/// Creates a shape for the given child element.
		/// </summary>
		/// <param name="element">An element that should be represented by a shape.</param>
		/// <returns>The created shape</returns>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated code.")]
		protected override ShapeElement CreateChildShape(ModelElement element)
		{
          // Order of the type checks matters only if these classes inherit from one another; the
          // first match wins.
          if( element is global::SOLVETRO.WelraVio.StartEvent)
			{
				StartEventShape shape = new StartEventShape(Partition);
				// Sizing here gives the shape its default size before auto-placement positions it.
				if (shape != null) shape.Size = shape.DefaultSize;
			    return shape;
			}

          if( element is global::SOLVETRO.WelraVio.StopEvent)
			{
				StopEventShape shape = new StopEventShape(Partition);
				if (shape != null) shape.Size = shape.DefaultSize;
			    return shape;
			}

          if( element is global::SOLVETRO.WelraVio.Part)
			{
				PartShape shape = new PartShape(Partition);
				if (shape != null) shape.Size = shape.DefaultSize;
			    return shape;
			}

          // Connector shapes get no size; their geometry comes from the two shapes they join.
          if( element is global::SOLVETRO.WelraVio.ElementReferencesTargetElement)
			{
				return new FlowConnector(Partition);
			}
            return base.CreateChildShape(element);
		}

		/// <summary>
		/// Initializes the ShapeFields for this diagram.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated code.")]
        protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
        {
            base.InitializeShapeFields(shapeFields);

			// These handlers are added every time shape fields are initialized. Since the fields
			// are built once per class, this runs once, but a second initialization would bind
			// each decorator twice.
			PartShape.DecoratorsInitialized += new EventHandler(PartShapeDecoratorMap.OnDecoratorsInitialized);

			FlowConnector.DecoratorsInitialized += new EventHandler(FlowConnectorDecoratorMap.OnDecoratorsInitialized);
		}

		#region Decorators Bindings

			internal static class PartShapeDecoratorMap
			{
				public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
				{
					// This method is called when the PartShape decorators are initializing.
					Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shape = (Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)sender;

					// Bind the 'NameDecorator' decorator to the 'Name' property (id=NameDomainPropertyId) on the Part.
					Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo namePropertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::SOLVETRO.WelraVio.Part.NameDomainPropertyId);
					// FindDecorator returns null if the shape defines no decorator by this name,
					// and the next line would then throw.
					Microsoft.VisualStudio.Modeling.Diagrams.Decorator nameDecorator = ShapeElement.FindDecorator(shape.Decorators, "NameDecorator");
					nameDecorator.AssociateValueWith(shape.Store, namePropertyInfo);

					// Bind the 'PartTypeDecorator' decorator to the 'PartType' property (id=PartTypeDomainPropertyId) on the Part.
					Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo partTypePropertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::SOLVETRO.WelraVio.Part.PartTypeDomainPropertyId);
					Microsoft.VisualStudio.Modeling.Diagrams.Decorator partTypeDecorator = ShapeElement.FindDecorator(shape.Decorators, "PartTypeDecorator");
					partTypeDecorator.AssociateValueWith(shape.Store, partTypePropertyInfo);
				}
			}


			internal static class FlowConnectorDecoratorMap
			{
				public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
				{
					// This method is called when the FlowConnector decorators are initializing.
					Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement shape = (Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)sender;

					// Bind the 'InputNameDecorator' decorator to the 'InputName' property (id=InputNameDomainPropertyId) on the Link.
					Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo inputNamePropertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::SOLVETRO.WelraVio.ElementReferencesTargetElement.InputNameDomainPropertyId);
					// The decorator names here must match those looked up in
					// DecoratorPropertyChanged, or label updates will find nothing.
					Microsoft.VisualStudio.Modeling.Diagrams.Decorator inputNameDecorator = ShapeElement.FindDecorator(shape.Decorators, "InputNameDecorator");
					inputNameDecorator.AssociateValueWith(shape.Store, inputNamePropertyInfo);

					// Bind the 'OutputNameDecorator' decorator to the 'OutputName' property (id=OutputNameDomainPropertyId) on the Link.
					Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo outputNamePropertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::SOLVETRO.WelraVio.ElementReferencesTargetElement.OutputNameDomainPropertyId);
					Microsoft.VisualStudio.Modeling.Diagrams.Decorator outputNameDecorator = ShapeElement.FindDecorator(shape.Decorators, "OutputNameDecorator");
					outputNameDecorator.AssociateValueWith(shape.Store, outputNamePropertyInfo);

					// Bind the 'TypeDecorator' decorator to the 'Type' property (id=TypeDomainPropertyId) on the Link.
					Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo typePropertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::SOLVETRO.WelraVio.ElementReferencesTargetElement.TypeDomainPropertyId);
					Microsoft.VisualStudio.Modeling.Diagrams.Decorator typeDecorator = ShapeElement.FindDecorator(shape.Decorators, "TypeDecorator");
					typeDecorator.AssociateValueWith(shape.Store, typePropertyInfo);
				}
			}

		#endregion

		/// <summary>
		/// Checks whether the diagram should create a shape for a model element.
		/// </summary>
		/// <param name="element">The element to check.</param>
		/// <returns>true if a shape should be created for the given element, otherwise false.</returns>
		protected override bool ShouldAddShapeForElement(ModelElement element)
		{
			return true;
		}

		/// <summary>
		/// Checks whether the selected toolbox item supports the given filter string.
		/// </summary>
		protected virtual bool SelectedToolboxItemSupportsFilterString(DiagramView activeView, string filter)
		{
			return activeView.SelectedToolboxItemSupportsFilterString(filter);
		}

		/// <summary>
		/// Selects the mouse action matching the selected toolbox item when the mouse enters the view.
		/// </summary>
		public override void OnViewMouseEnter(DiagramPointEventArgs pointArgs)
		{
			if (pointArgs == null) throw new ArgumentNullException("pointArgs");

			DiagramView activeView = this.ActiveDiagramView;
			if (activeView != null)
			{
				MouseAction action = null;
				// While the connection tool is selected, the shared connect action becomes active;
				// any other selection clears the mouse action.
				if (SelectedToolboxItemSupportsFilterString(activeView, "Connection.1.0"))
				{
					if (connectionConnectAction == null)
					{
						// Created lazily once and reused; the deactivated handler is attached only
						// at creation, so it is never added twice.
						connectionConnectAction = new ConnectionConnectAction(this);
						connectionConnectAction.MouseActionDeactivated += new MouseAction.MouseActionDeactivatedEventHandler(OnConnectActionDeactivated);
					}
					action = connectionConnectAction;
				}
				else
				{
					action = null;
				}

				if (pointArgs.DiagramClientView.ActiveMouseAction != action)
				{
					try
					{
						// Setting ActiveMouseAction can deactivate the previous action. The flag
						// stops that deactivation from counting as the toolbox item being used;
						// finally resets it even if the setter throws.
						changingMouseAction = true;
						pointArgs.DiagramClientView.ActiveMouseAction = action;
					}
					finally
					{
						changingMouseAction = false;
					}
				}
			}
		}

		/// <summary>
		/// Called when the connect action is deactivated.
		/// </summary>
		private void OnConnectActionDeactivated(object sender, DiagramEventArgs e)
		{
			OnMouseActionDeactivated();
		}

		/// <summary>
		/// Marks the selected toolbox item as used unless the diagram itself changed the mouse action.
		/// </summary>
		protected virtual void OnMouseActionDeactivated()
		{
			DiagramView activeView = this.ActiveDiagramView;
			if (activeView != null && activeView.Toolbox != null)
			{
				// Only a deactivation the user causes (finishing or cancelling a drag) marks the
				// toolbox item as used, which lets the toolbox drop its selection.
				if (!changingMouseAction)
				{
					activeView.Toolbox.SelectedToolboxItemUsed();
				}
			}
		}

		/// <summary>
		/// Disposes the connect action.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					if (connectionConnectAction != null)
					{
						connectionConnectAction.Dispose();
						connectionConnectAction = null;
					}
				}
			}
			finally
			{
				// The base Dispose runs even if disposing the connect action throws.
				base.Dispose(disposing);
			}
		}
      #endregion
	}

    /// <summary>
    /// Diagram FixUpDiagram
    /// </summary>
    internal class FixUpDiagramBase : AddRule
    {
    	/// <summary>
    	/// Checks if model element should be skipped during diagram fixup.
    	/// </summary>
    	/// <param name="childElement">Child element.</param>
    	protected virtual bool SkipFixup(Microsoft.VisualStudio.Modeling.ModelElement childElement)
    	{
    		// An element deleted later in the same transaction is already gone when this
    		// top-level-commit rule fires, so no shape is made for it.
    		return childElement.IsDeleted;
    	}
    }

    /// <summary>
    /// Diagram FixUpDiagram
    /// </summary>
    [RuleOn(typeof(global::SOLVETRO.WelraVio.StartEvent), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled=true)]
    [RuleOn(typeof(global::SOLVETRO.WelraVio.StopEvent), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled=true)]
    [RuleOn(typeof(global::SOLVETRO.WelraVio.Part), FireTime = TimeToFire.TopLevelCommit, Priority = 300020, InitiallyDisabled=true)]
    [RuleOn(typeof(global::SOLVETRO.WelraVio.ElementReferencesTargetElement), FireTime = TimeToFire.TopLevelCommit, Priority = 300100, InitiallyDisabled=true)]
    internal sealed class FixUpDiagram : FixUpDiagramBase
    {
        /// <summary>
        /// Called to fix up a new child element.
        /// </summary>
        /// <param name="e">Element added notification event arg</param>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated code.")]
        public override void ElementAdded(ElementAddedEventArgs e)
        {
            if (e == null) throw new ArgumentNullException("e");

            ModelElement childElement = e.ModelElement;
            if (SkipFixup(childElement)) return;
			
			ModelElement parent;

            // Links are checked before the element types, so the parent of a relationship comes
            // from its end shapes, not from its model owner.
            if (childElement is ElementLink)
            {
                parent = GetParentForRelationship((ElementLink)childElement);
            }
			else if (childElement is global::SOLVETRO.WelraVio.Part)
			{
				parent = GetParentForPart((global::SOLVETRO.WelraVio.Part)childElement);
			}
			else if (childElement is global::SOLVETRO.WelraVio.StopEvent)
			{
				parent = GetParentForStopEvent((global::SOLVETRO.WelraVio.StopEvent)childElement);
			}
			else if (childElement is global::SOLVETRO.WelraVio.StartEvent)
			{
				parent = GetParentForStartEvent((global::SOLVETRO.WelraVio.StartEvent)childElement);
			}
			else
			{
				parent = null;
			}

			if (parent != null)
			{
				Diagram.FixUpDiagram(parent, childElement);
			}
        }
		#region Selectors

			public static global::SOLVETRO.WelraVio.Board GetParentForStartEvent(global::SOLVETRO.WelraVio.Element root)
			{
				global::SOLVETRO.WelraVio.Board result = root.Board;
				// The conditional returns result in both cases; a Board of null means no shape is
				// created.
				return (result == null) ? null : result;
			}
			public static global::SOLVETRO.WelraVio.Board GetParentForStopEvent(global::SOLVETRO.WelraVio.Element root)
			{
				global::SOLVETRO.WelraVio.Board result = root.Board;
				return (result == null) ? null : result;
			}

			public static global::SOLVETRO.WelraVio.Board GetParentForPart(global::SOLVETRO.WelraVio.Element root)
			{
				global::SOLVETRO.WelraVio.Board result = root.Board;
				return (result == null) ? null : result;
			}

			private static ModelElement GetParentForRelationship(ElementLink elementLink)
			{
				ReadOnlyCollection<ModelElement> linkedElements = elementLink.LinkedElements;

				if (linkedElements.Count == 2)
				{
					// Role players are model elements, so these casts usually yield null and the
					// presentation lookups below find the shapes; the casts matter only when a
					// link joins shapes directly.
					ShapeElement sourceShape = linkedElements[0] as ShapeElement;
					ShapeElement targetShape = linkedElements[1] as ShapeElement;

					if (sourceShape == null)
					{
						LinkedElementCollection<PresentationElement> presentation = PresentationViewsSubject.GetPresentation(linkedElements[0]);
						// Takes the first shape on any diagram, unlike GetEndShapesForConnector,
						// which only accepts shapes on this diagram.
						foreach (PresentationElement pel in presentation)
						{
							ShapeElement shape = pel as ShapeElement;
							if (shape != null)
							{
								sourceShape = shape;
								break;
							}
						}
					}

					if (targetShape == null)
					{
						LinkedElementCollection<PresentationElement> presentation = PresentationViewsSubject.GetPresentation(linkedElements[1]);
						foreach (PresentationElement pel in presentation)
						{
							ShapeElement shape = pel as ShapeElement;
							if (shape != null)
							{
								targetShape = shape;
								break;
							}
						}
					}

					// If an end has no shape yet, the connector cannot be placed, so no parent is
					// returned and the fixup is skipped.
					if (sourceShape == null || targetShape == null)
					{
						Debug.Fail("Unable to find source and/or target shape for view fixup.");
						return null;
					}

					// Find the closest shape containing both ends.
					ShapeElement sourceParent = sourceShape.ParentShape;
					ShapeElement targetParent = targetShape.ParentShape;

					// Climbs the source's parent chain and, for each ancestor, walks the target's
					// chain to see if it is shared; the first match is the closest common
					// ancestor. If the chains never meet, sourceParent ends as null and the method
					// returns null after the assert.
					while (sourceParent != targetParent && sourceParent != null)
					{
						ShapeElement currentParent = targetParent;
						while (sourceParent != currentParent && currentParent != null)
						{
							currentParent = currentParent.ParentShape;
						}
						if (sourceParent == currentParent)
						{
							break;
						}
						sourceParent = sourceParent.ParentShape;
					}

					// Only a diagram or a swimlane may hold the connector.
					while (sourceParent != null)
					{
						if (sourceParent is Diagram || sourceParent is SwimlaneShape)
						{
							break;
						}
						sourceParent = sourceParent.ParentShape;
					}

					Debug.Assert(sourceParent != null && sourceParent.ModelElement != null, "Unable to find common parent for view fixup.");
					// If no diagram or swimlane was found, sourceParent is null here and this line
					// throws in release builds, where the assert above does not run.
					return sourceParent.ModelElement;
				}

				return null;
			}

		#endregion
    }
}

namespace SOLVETRO.WelraVio
{
	/// <summary>
	/// Rule that updates decorators bound to the ElementReferencesTargetElement
	/// </summary>
	[RuleOn(typeof(global::SOLVETRO.WelraVio.ElementReferencesTargetElement), InitiallyDisabled=true)]
	internal sealed class DecoratorPropertyChanged : ChangeRule
	{
		/// <summary>
		/// Called when ElementReferencesTargetElement is changed.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated code.")]
		public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
		{
			if (e == null) throw new ArgumentNullException("e");

			// Only the three label properties are handled; other property changes leave the
			// decorators as they are.
			if (e.DomainProperty.Id == global::SOLVETRO.WelraVio.ElementReferencesTargetElement.InputNameDomainPropertyId)
			{
				// A null decorator means the connector has no label by that name; the change is
				// then ignored.
				Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator = FlowConnector.FindFlowConnectorDecorator("InputNameDecorator");
				if (decorator != null)
				{
					decorator.UpdateDecoratorHostShapes(e.ModelElement, global::SOLVETRO.WelraVio.ElementReferencesTargetElement.DomainClassId);
				}
			}

			else if (e.DomainProperty.Id == global::SOLVETRO.WelraVio.ElementReferencesTargetElement.OutputNameDomainPropertyId)
			{
				Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator = FlowConnector.FindFlowConnectorDecorator("OutputNameDecorator");
				if (decorator != null)
				{
					decorator.UpdateDecoratorHostShapes(e.ModelElement, global::SOLVETRO.WelraVio.ElementReferencesTargetElement.DomainClassId);
				}
			}

			else if (e.DomainProperty.Id == global::SOLVETRO.WelraVio.ElementReferencesTargetElement.TypeDomainPropertyId)
			{
				Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator = FlowConnector.FindFlowConnectorDecorator("TypeDecorator");
				if (decorator != null)
				{
					decorator.UpdateDecoratorHostShapes(e.ModelElement, global::SOLVETRO.WelraVio.ElementReferencesTargetElement.DomainClassId);
				}
			}
		}
    }
}

namespace SOLVETRO.WelraVio
{
	/// <summary>
	/// A link fixup rule to deal with hooking a connector up to its target shapes. 
	/// </summary>
	[RuleOn(typeof(global::SOLVETRO.WelraVio.ElementReferencesTargetElement), FireTime = TimeToFire.TopLevelCommit, Priority = 300100, InitiallyDisabled=true)]
	internal sealed class ConnectorRolePlayerChanged : RolePlayerChangeRule
	{
		/// <summary>
		/// Rule method to react to a connector being reconnected.
		/// </summary>
		public override void RolePlayerChanged(RolePlayerChangedEventArgs e)
		{
			if (e == null) throw new ArgumentNullException("e");

			// This fixup rule deals with reconnecting a connector when one of its role players is moved
			// from one place in the visual representation of the model tree to another.
			ReadOnlyCollection<PresentationViewsSubject> views = PresentationViewsSubject.GetLinksToPresentation(e.ElementLink);

			// A link may be shown by several connectors, one per diagram; each is refitted against
			// its own diagram's shapes.
			foreach (PresentationViewsSubject subject in views)
			{
				Microsoft.VisualStudio.Modeling.Diagrams.BinaryLinkShape connector = subject.Presentation as Microsoft.VisualStudio.Modeling.Diagrams.BinaryLinkShape;
				if (connector != null)
				{
					global::SOLVETRO.WelraVio.WelraVioDiagram diagram = connector.Diagram as global::SOLVETRO.WelraVio.WelraVioDiagram;

					if (diagram != null)
					{
						// A null new role player means an end was removed, so the connector has
						// nothing to attach to.
						if (e.NewRolePlayer != null)
						{
							NodeShape source, target;
							diagram.GetSourceAndTargetForConnector(connector, out source, out target);

							// Shapes are looked up again from the link's current role players;
							// reassigning only on change avoids extra transaction events.
							if (source != null && target != null)
							{
								if (!object.Equals(source, connector.FromShape))
								{
									connector.FromShape = source;
								}
								if (!object.Equals(connector.ToShape, target))
								{
									connector.ToShape = target;
								}
							}
							else
							{
								//the element the connector points to was deleted, so delete the connector
								connector.Delete();
							}
						}
						else
						{
							//the element the connector points to was deleted, so delete the connector
							connector.Delete();
						}
					}
				}
			}
		}
    }
}

#endregion

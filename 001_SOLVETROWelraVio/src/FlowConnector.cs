using System;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SOLVETRO.WelraVio
{
	#region FlowConnector
	/// <summary>
	/// Connector shape for flow links: a thin line with a hollow arrow at the target end and three
	/// text labels.
	/// </summary>
	[DescriptionResource("SOLVETRO.WelraVio.FlowConnector.Description", typeof(WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
	[DisplayNameResource("SOLVETRO.WelraVio.FlowConnector.DisplayName", typeof(WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(WelraVioDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("a1276c2e-2e66-4587-9b1d-ac4c10428edb")]
	public class FlowConnector : BinaryLinkShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// FlowConnector domain class Id.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(0xa1276c2e, 0x2e66, 0x4587, 0x9b, 0x1d, 0xac, 0x4c, 0x10, 0x42, 0x8e, 0xdb);

		/// <summary>
		/// Initializes a new instance of <see cref="FlowConnector"/>.
		/// </summary>
		/// <param name="store">Store in which the element is created.</param>
		/// <param name="propertyAssignments">Initial list of property assignments.</param>
		public FlowConnector(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), propertyAssignments)
		{         
		}

		/// <summary>
		/// Initializes a new instance of <see cref="FlowConnector"/>.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">Initial list of property assignments.</param>
		public FlowConnector(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{         
		}

		#endregion // Constructor, domain class Id
		
		#region StyleSetResourceId
		
		#region ClassStyleSet (style: BitmapLink)
		/// <summary>
		/// Static, so one style set is shared by every FlowConnector and built on first access.
		/// </summary>
		private static StyleSet classStyleSet;
		
		/// <summary>
		/// Get the BitmapLink StyleSet. This is the default StyleSet associated with the FlowConnector classe.
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				if (classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}
		#endregion // ClassStyleSet (style: BitmapLink)
		#endregion // StyleSetResourceId

		#region ShapeFields
		private static IList<ShapeField> shapeFields;
		/// <summary>
		/// ShapeField access for FlowConnector
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields != null)
				{
					return shapeFields;
				}

				// Created lazily and cached for all instances; the assignment also serves as the
				// return value.
				return shapeFields = CreateShapeFields();
			}
		}
		#endregion // ShapeFields

		#region Decorators
		/// <summary>
		/// Raised once decorator initialization has completed
		/// </summary>
		public static event EventHandler DecoratorsInitialized;
		/// <summary>
		/// Shared by all instances, so a change to this list would show on every FlowConnector.
		/// </summary>
		private static IList<Decorator> decorators;
		
		/// <summary>
		/// Decorator access for FlowConnector. The decorator collection
		/// is shared statically by every instance of the FlowConnector and
		/// should not be modified outside of this class.
		/// </summary>
		public override IList<Decorator> Decorators
		{
			get
			{
				if (decorators != null)
				{
					return decorators;
				}

				// DecoratorsInitialized fires only here, on the first access that builds the list;
				// later accesses return the cache without raising it.
				decorators = CreateDecorators();
				EventHandler handler = DecoratorsInitialized;
				if (handler != null)
				{
					// Copying the handler to a local first keeps an unsubscribe on another thread
					// from leaving a null delegate between the check and the call.
					handler(this, EventArgs.Empty);
				}
				return decorators;
			}
		}

		/// <summary>
		/// Find a decorator given its name
		/// </summary>
		public static Decorator FindFlowConnectorDecorator(string decoratorName)
		{
			// Returns null until some instance has read Decorators, because the shared list is
			// built lazily.
			return decorators == null ? null : FindDecorator(decorators, decoratorName);
		}
		#endregion // Decorators
		
		#region OnInitialize
		/// <summary>
		/// Configures the host shape of every decorator that requires one.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();
			// Reading Decorators here makes sure the shared list exists before each decorator
			// needing a host is attached to this shape.
			foreach (Decorator decorator in this.Decorators)
			{
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}
		#endregion // OnInitialize
		
		#region InitializeResources
		/// <summary>
		/// Static resource initialization. Will be called once when the first instance is created.
		/// </summary>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			PenSettings penSettings;
			FontSettings fontSettings;
			penSettings = new PenSettings();
			// Line width in diagram units (inches), so 0.02 is about 1.4 points.
			penSettings.Width = ((float)(0.02));
			classStyleSet.OverridePen(DiagramPens.ConnectionLine, penSettings);
			fontSettings = new FontSettings();
			fontSettings.Style = System.Drawing.FontStyle.Bold;
			// Font size is in inches: 0.11111111 × 72 = 8 points, matching the "ShapeTextBold8"
			// name.
			fontSettings.Size = 0.11111111f;
			// Registers the bold font under an id that the type label looks up through
			// DefaultFontId.
			classStyleSet.AddFont(
				new StyleSetResourceId(string.Empty, "ShapeTextBold8"),
				DiagramFonts.ShapeText,
				fontSettings);
		}
		#endregion // InitializeResources
		
		#region InitializeInstanceResources
		/// <summary>
		/// Per-instance resource initialization
		/// </summary>
		protected override void InitializeInstanceResources()
		{
			base.InitializeInstanceResources();

			// Initialize link decorators for FlowConnector
			// NOTE: When initializing a BinaryLinkShape, use the SetDecorators routine to set the decorators
			// since there are all sorts of subtle things to be handled - for instance, if the BinaryLinkShape
			// is routed to itself, the decorators need to be initialized differently to handle the different
			// case where source and target points lie in the exact same location. 
			SetDecorators(null, // Parameters representing the default setting of the entire set of decorators
				new SizeD(0.1, 0.1),
				LinkDecorator.DecoratorHollowArrow,
				new SizeD(0.1, 0.1),
				false);
		}
		#endregion // InitializeInstanceResources
		
		#region InitializeShapeFields (virtual)
		/// <summary>
		/// Create all fields for the FlowConnector shape. Override to add domain-specific fields.
		/// </summary>
		/// <param name="shapeFields">Ilist ShapeField.</param>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
		}
		#endregion // InitializeShapeFields	
		
		#region InitializeDecorators (virtual)
		/// <summary>
		/// Create all decorator mappings for the FlowConnector shape. Override to add domain-specific decorators.
		/// </summary>
		/// <param name="shapeFields">ShapeField collection. Contains ShapeFields defined by this shape, but not shape fields on any base shape elements.</param>
		/// <param name="decorators">Decorator collection. For adding custom mappings to FlowConnector decorators</param>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);
			ConnectorDecorator connectorDecorator;
			// The type label sits at the middle of the line, raised by the 0.1 offset so it does
			// not lie on the stroke.
			TextField textField = new TextField("TypeDecorator");
			textField.DefaultText = WelraVioDomainModel.SingletonResourceManager.GetString("FlowConnectorTypeDecoratorDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			// Minimum size of one line by one character keeps an empty label from collapsing to
			// zero size.
			textField.AnchoringBehavior.MinimumHeightInLines = ((double)(1));
			textField.AnchoringBehavior.MinimumWidthInCharacters = ((double)(1));
			// Labels are hidden from accessibility clients by default.
			textField.DefaultAccessibleState = AccessibleStates.Invisible;
			textField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextBold8");
			connectorDecorator = new ConnectorDecorator(
				textField,
				ConnectorDecoratorPosition.Center,
				new PointD(0.5, 0.1),
				true);
			decorators.Add(connectorDecorator);
			// The input name label uses the default shape font, unlike the bold type label.
			textField = new TextField("InputNameDecorator");
			textField.DefaultText = WelraVioDomainModel.SingletonResourceManager.GetString("FlowConnectorInputNameDecoratorDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = ((double)(1));
			textField.AnchoringBehavior.MinimumWidthInCharacters = ((double)(1));
			textField.DefaultAccessibleState = AccessibleStates.Invisible;
			// Placed below the source end, so the input name follows the line's start point as it
			// is rerouted.
			connectorDecorator = new ConnectorDecorator(
				textField,
				ConnectorDecoratorPosition.SourceBottom,
				PointD.Empty,
				true);
			decorators.Add(connectorDecorator);
			textField = new TextField("OutputNameDecorator");
			textField.DefaultText = WelraVioDomainModel.SingletonResourceManager.GetString("FlowConnectorOutputNameDecoratorDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = ((double)(1));
			textField.AnchoringBehavior.MinimumWidthInCharacters = ((double)(1));
			textField.DefaultAccessibleState = AccessibleStates.Invisible;
			// Placed below the target end, as the input name is at the source end.
			connectorDecorator = new ConnectorDecorator(
				textField,
				ConnectorDecoratorPosition.TargetBottom,
				PointD.Empty,
				true);
			decorators.Add(connectorDecorator);
		}
		#endregion // InitializeDecorators	

	}
	#endregion // FlowConnector
}

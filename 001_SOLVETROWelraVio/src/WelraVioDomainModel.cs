namespace SOLVETRO.WelraVio
{
	#region WelraVioDomainModel class
	/// <summary>
	/// DomainModel WelraVioDomainModel
	/// </summary>
	[global::System.CLSCompliant(true)]
    [global::Microsoft.VisualStudio.Modeling.DependsOnDomainModelAttribute(typeof(global::Microsoft.VisualStudio.Modeling.CoreDomainModel))]
	[global::Microsoft.VisualStudio.Modeling.DependsOnDomainModelAttribute(typeof(global::Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDomainModel))]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("e79b0897-862a-4edb-a5e9-f66ee8548932")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("SOLVETRO.WelraVio.WelraVioDomainModel.DisplayName", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("SOLVETRO.WelraVio.WelraVioDomainModel.Description", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
	public class WelraVioDomainModel : global::Microsoft.VisualStudio.Modeling.DomainModel
	{
		#region Constructor
		/// <summary>
		/// WelraVioDomainModel domain model constructor
		/// </summary>
		public WelraVioDomainModel(global::Microsoft.VisualStudio.Modeling.Store store)
			: base(store, DomainModelId)
		{
			// Serialization is set up for the store as soon as the model is constructed, through
			// the shared WelraVioSerializationHelper instance.
			InitializeSerialization(store);
		}
		#endregion // Constructor
		#region Domain model reflection
		/// <summary>
		/// Returns the collection of element, relationship and measurement metadata types that are defined by
		/// this domain model.
		/// </summary>
		/// <returns>An array of type, all of which are subclasses of DomainModel.</returns>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Generated code.")]
		protected sealed override global::System.Type[] GetGeneratedDomainModelTypes()
		{
			// Every element, relationship, shape and rule type of the model must be listed here so
			// the store can register it. CreateElement and CreateElementLink can only build types
			// that also appear in their own maps.
			return new global::System.Type[]
				{
					typeof(global::SOLVETRO.WelraVio.Board),
					typeof(global::SOLVETRO.WelraVio.Part),
					typeof(global::SOLVETRO.WelraVio.StartEvent),
					typeof(global::SOLVETRO.WelraVio.StopEvent),
					typeof(global::SOLVETRO.WelraVio.Element),
					typeof(global::SOLVETRO.WelraVio.BoardHasElements),
					typeof(global::SOLVETRO.WelraVio.ElementReferencesTargetElement),
					typeof(global::SOLVETRO.WelraVio.WelraVioDiagram),
					typeof(global::SOLVETRO.WelraVio.FlowConnector),
					typeof(global::SOLVETRO.WelraVio.PartShape),
					typeof(global::SOLVETRO.WelraVio.StartEventShape),
					typeof(global::SOLVETRO.WelraVio.StopEventShape),
					typeof(global::SOLVETRO.WelraVio.FixUpDiagram),
					typeof(global::SOLVETRO.WelraVio.DecoratorPropertyChanged),
					typeof(global::SOLVETRO.WelraVio.ConnectorRolePlayerChanged),
				};
		}
		/// <summary>
		/// Returns a collection of DomainPropertyInfo instances that provide metadata about the properties
		/// defined in this domain model.
		/// </summary>
		/// <returns>An array of meta data about the DomainProperties defined by the domain model.</returns>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Generated code.")]
		protected sealed override global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo[] GetGeneratedDomainProperties()
		{
			// Each entry links a property name to its id and handler type on the owning class. The
			// name string must match the property as declared there.
			return new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo[]
				{
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::SOLVETRO.WelraVio.Board), "Name", global::SOLVETRO.WelraVio.Board.NameDomainPropertyId, typeof(global::SOLVETRO.WelraVio.Board.NamePropertyHandler)),
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::SOLVETRO.WelraVio.Board), "Implements", global::SOLVETRO.WelraVio.Board.ImplementsDomainPropertyId, typeof(global::SOLVETRO.WelraVio.Board.ImplementsPropertyHandler)),
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::SOLVETRO.WelraVio.Board), "Usings", global::SOLVETRO.WelraVio.Board.UsingsDomainPropertyId, typeof(global::SOLVETRO.WelraVio.Board.UsingsPropertyHandler)),
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::SOLVETRO.WelraVio.Part), "Name", global::SOLVETRO.WelraVio.Part.NameDomainPropertyId, typeof(global::SOLVETRO.WelraVio.Part.NamePropertyHandler)),
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::SOLVETRO.WelraVio.Part), "PartType", global::SOLVETRO.WelraVio.Part.PartTypeDomainPropertyId, typeof(global::SOLVETRO.WelraVio.Part.PartTypePropertyHandler)),
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::SOLVETRO.WelraVio.ElementReferencesTargetElement), "Type", global::SOLVETRO.WelraVio.ElementReferencesTargetElement.TypeDomainPropertyId, typeof(global::SOLVETRO.WelraVio.ElementReferencesTargetElement.TypePropertyHandler)),
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::SOLVETRO.WelraVio.ElementReferencesTargetElement), "InputName", global::SOLVETRO.WelraVio.ElementReferencesTargetElement.InputNameDomainPropertyId, typeof(global::SOLVETRO.WelraVio.ElementReferencesTargetElement.InputNamePropertyHandler)),
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::SOLVETRO.WelraVio.ElementReferencesTargetElement), "OutputName", global::SOLVETRO.WelraVio.ElementReferencesTargetElement.OutputNameDomainPropertyId, typeof(global::SOLVETRO.WelraVio.ElementReferencesTargetElement.OutputNamePropertyHandler)),
				};
		}
		/// <summary>
		/// Returns a collection of DomainRoleInfo instances that provide metadata about the roles and relationships
		/// defined in this domain model.
		/// </summary>
		/// <returns>An array of meta data about the DomainRoles defined by the domain model.</returns>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Generated code.")]
		protected sealed override global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo[] GetGeneratedDomainRoles()
		{
			// Each relationship contributes one entry per role. BoardHasElements pairs Board with
			// Element, and ElementReferencesTargetElement pairs SourceElement with TargetElement.
			return new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo[]
				{
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::SOLVETRO.WelraVio.BoardHasElements), "Board", global::SOLVETRO.WelraVio.BoardHasElements.BoardDomainRoleId),
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::SOLVETRO.WelraVio.BoardHasElements), "Element", global::SOLVETRO.WelraVio.BoardHasElements.ElementDomainRoleId),
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::SOLVETRO.WelraVio.ElementReferencesTargetElement), "SourceElement", global::SOLVETRO.WelraVio.ElementReferencesTargetElement.SourceElementDomainRoleId),
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::SOLVETRO.WelraVio.ElementReferencesTargetElement), "TargetElement", global::SOLVETRO.WelraVio.ElementReferencesTargetElement.TargetElementDomainRoleId),
				};
		}
		/// <summary>
		/// Creates element given an element type
		/// </summary>
		/// <param name="partition">Partition in which to create the element. If null, the root partition
		/// will be used.</param>
		/// <param name="elementType">Element type. Should be one of the types from GetGeneratedDomainModelTypes.
		/// </param>
		/// <param name="propertyAssignments">Array of requested property assignments that should be made during
		/// element initialization. May be null.</param>
		/// <returns>A new ModelElement instance in the store.</returns>
		public sealed override global::Microsoft.VisualStudio.Modeling.ModelElement CreateElement(global::Microsoft.VisualStudio.Modeling.Partition partition, global::System.Type elementType, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
		{
			// Null is rejected up front because the map lookup below throws on a null key. An
			// unknown type fails with an ArgumentException, not a null return.
			if( elementType == null) throw new global::System.ArgumentNullException("elementType");
			// The map is built lazily on first use and kept in a static field, so all instances
			// share it. The check and the assignment are not locked, so two threads arriving
			// together may each build a map; the contents are identical, so the later write only
			// replaces an equal one.
			if( createElementMap == null)
			{
				// Only concrete types that this method can construct are listed. Element, the
				// relationships and the rule types appear in GetGeneratedDomainModelTypes but are
				// not here. Asking for Element therefore throws the unrecognized-type exception.
				// The capacity of 10 covers the nine entries.
				createElementMap = new global::System.Collections.Generic.Dictionary<global::System.Type, int>(10)
				{
					{typeof(global::SOLVETRO.WelraVio.Board), 0},
					{typeof(global::SOLVETRO.WelraVio.Part), 1},
					{typeof(global::SOLVETRO.WelraVio.StartEvent), 2},
					{typeof(global::SOLVETRO.WelraVio.StopEvent), 3},
					{typeof(global::SOLVETRO.WelraVio.WelraVioDiagram), 4},
					{typeof(global::SOLVETRO.WelraVio.FlowConnector), 5},
					{typeof(global::SOLVETRO.WelraVio.PartShape), 6},
					{typeof(global::SOLVETRO.WelraVio.StartEventShape), 7},
					{typeof(global::SOLVETRO.WelraVio.StopEventShape), 8},
				};
			}
			int index;
			// Lookup is by exact Type, so a subclass of a listed type is not matched and is
			// reported as unrecognized.
			if(!createElementMap.TryGetValue(elementType, out index))
			{
				// The message text comes from the "UnrecognizedElementType" resource, formatted
				// with the current culture. The type's short Name is inserted, not its full name.
				string message = string.Format(global::System.Globalization.CultureInfo.CurrentCulture, SingletonResourceManager.GetString("UnrecognizedElementType"), elementType.Name);
				throw new global::System.ArgumentException(message, "elementType");
			}
			// Each index must match the number given to the same type in the map above. If a type
			// is added to the map without a case here, the method returns null instead of
			// throwing.
			switch(index)
			{
				case 0: return new global::SOLVETRO.WelraVio.Board(partition, propertyAssignments);
				case 1: return new global::SOLVETRO.WelraVio.Part(partition, propertyAssignments);
				case 2: return new global::SOLVETRO.WelraVio.StartEvent(partition, propertyAssignments);
				case 3: return new global::SOLVETRO.WelraVio.StopEvent(partition, propertyAssignments);
				case 4: return new global::SOLVETRO.WelraVio.WelraVioDiagram(partition, propertyAssignments);
				case 5: return new global::SOLVETRO.WelraVio.FlowConnector(partition, propertyAssignments);
				case 6: return new global::SOLVETRO.WelraVio.PartShape(partition, propertyAssignments);
				case 7: return new global::SOLVETRO.WelraVio.StartEventShape(partition, propertyAssignments);
				case 8: return new global::SOLVETRO.WelraVio.StopEventShape(partition, propertyAssignments);
			}
			// This point is reached only when the map holds an index that has no case in the
			// switch.
			return null;
		}
		/// <summary>
		/// Creates element link given a relationship type
		/// </summary>
		/// <param name="partition">Partition in which to create the element link.</param>
		/// <param name="elementLinkType">Relationship type. Should be one of the types from GetGeneratedDomainModelTypes.
		/// </param>
		/// <param name="roleAssignments">Array of requested role assignments that should be made during
		/// element initialization. May not be null. The number of role assignment must be equal to the
		/// number of roles in the relationship.</param>
		/// <param name="propertyAssignments">Array of requested property assignments that should be made during
		/// element initialization. May be null.</param>
		/// <returns>A new ElementLink instance in the store.</returns>
		public sealed override global::Microsoft.VisualStudio.Modeling.ElementLink CreateElementLink(global::Microsoft.VisualStudio.Modeling.Partition partition, global::System.Type elementLinkType, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
		{
			if( elementLinkType == null) throw new global::System.ArgumentNullException("elementLinkType");
			// Role assignments are required because a link cannot exist without its role players.
			// Property assignments may still be null.
			if( roleAssignments == null) throw new global::System.ArgumentNullException("roleAssignments");
			
			if( createElementLinkMap == null)
			{
				// Only the two relationship types are mapped. Passing an element or shape type
				// here throws the unrecognized-link-type exception.
				createElementLinkMap = new global::System.Collections.Generic.Dictionary<global::System.Type, int>(2)
				{
					{typeof(global::SOLVETRO.WelraVio.BoardHasElements), 0},
					{typeof(global::SOLVETRO.WelraVio.ElementReferencesTargetElement), 1},
				};
			}
			int index;
			if(!createElementLinkMap.TryGetValue(elementLinkType, out index))
			{
				string message = string.Format(global::System.Globalization.CultureInfo.CurrentCulture, SingletonResourceManager.GetString("UnrecognizedElementLinkType"), elementLinkType.Name);
				throw new global::System.ArgumentException(message, "elementLinkType");
			}
			// The indices must stay in step with createElementLinkMap. An index with no case falls
			// through to a null return.
			switch(index)
			{
				case 0: return new global::SOLVETRO.WelraVio.BoardHasElements(partition, roleAssignments, propertyAssignments);
				case 1: return new global::SOLVETRO.WelraVio.ElementReferencesTargetElement(partition, roleAssignments, propertyAssignments);
			}
			return null;
		}
		/// <summary>
		/// Gets the resource manager for this domain model
		/// </summary>
		public override global::System.Resources.ResourceManager ResourceManager
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return WelraVioDomainModel.SingletonResourceManager;
			}
		}
		/// <summary>
		/// Gets the static resource manager for this domain model
		/// </summary>
		public static global::System.Resources.ResourceManager SingletonResourceManager
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Created lazily and shared by every instance of the model. ResourceBaseName and
				// this assembly must match the embedded resource name, or GetString lookups will
				// fail at runtime.
				if (WelraVioDomainModel.resourceManager == null)
				{
					WelraVioDomainModel.resourceManager = new global::System.Resources.ResourceManager(ResourceBaseName, typeof(WelraVioDomainModel).Assembly);
				}
				return WelraVioDomainModel.resourceManager;
			}
		}
		/// <summary>
		/// Gets the element visitor filter.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="rootElements">The root elements.</param>
		/// <returns>The filter.</returns>
		public override global::Microsoft.VisualStudio.Modeling.IElementVisitorFilter GetClosureFilter(global::Microsoft.VisualStudio.Modeling.ClosureType type, global::System.Collections.Generic.ICollection<global::Microsoft.VisualStudio.Modeling.ModelElement> rootElements)
		{
			// Only copy and delete closures are customised here. Any other closure type is left to
			// the base implementation.
			switch(type)
			{
				case global::Microsoft.VisualStudio.Modeling.ClosureType.CopyClosure:
					{
						return CopyClosure;
					}
				case global::Microsoft.VisualStudio.Modeling.ClosureType.DeleteClosure:
					{
						return DeleteClosure;
					}
			}
			return base.GetClosureFilter(type, rootElements);
		}
		/// <summary>
		/// Gets the copy closure
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.IElementVisitorFilter CopyClosure
		{
			get
			{
				if(WelraVioDomainModel.copyClosure == null)
				{
					// The filter is built once and cached in a static field, so every store shares
					// the same chain.
					global::Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter chainFilter = new global::Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter();
					// The filters run in chain order. This model's own copy rules are added first,
					// then the core model rules, then the design-surface rules for diagram
					// elements.
					chainFilter.AddFilter(new global::SOLVETRO.WelraVio.WelraVioCopyClosure());
					chainFilter.AddFilter(new global::Microsoft.VisualStudio.Modeling.CoreCopyClosure());
					chainFilter.AddFilter(new global::Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceCopyClosure());
					WelraVioDomainModel.copyClosure = chainFilter;
				}
				return WelraVioDomainModel.copyClosure;
			}
		}
		/// <summary>
		/// Gets the delete closure
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.IElementVisitorFilter DeleteClosure
		{
			get
			{
				// Same lazy, shared caching as the copy closure, using the same three-layer order.
				// The backing field is named removeClosure.
				if(WelraVioDomainModel.removeClosure == null)
				{
					global::Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter chainFilter = new global::Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter();
					// This model's delete propagation is added first, ahead of the core and
					// design-surface delete rules.
					chainFilter.AddFilter(new global::SOLVETRO.WelraVio.WelraVioDeleteClosure());
					chainFilter.AddFilter(new global::Microsoft.VisualStudio.Modeling.CoreDeleteClosure());
					chainFilter.AddFilter(new global::Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDeleteClosure());
					WelraVioDomainModel.removeClosure = chainFilter;
				}
				return WelraVioDomainModel.removeClosure;
			}
		}
		#region DomainModel specific constants
		/// <summary>
		/// DomainModel WelraVioDomainModel
		/// </summary>
		public static readonly global::System.Guid DomainModelId = new global::System.Guid(0xe79b0897, 0x862a, 0x4edb, 0xa5, 0xe9, 0xf6, 0x6e, 0xe8, 0x54, 0x89, 0x32);
		/// <summary>
		/// ResourceManager base name used when locating resources specified with DomainObjectIdAttribute
		/// or PropertyDescriptorAttribute.
		/// </summary>
		public const string ResourceBaseName = "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx";
		#endregion // DomainModel specific constants
		#region Helper methods
		/// <summary>
		/// Turns the three diagram rules back on for this store. These rules are FixUpDiagram,
		/// DecoratorPropertyChanged and ConnectorRolePlayerChanged. The list must stay identical to
		/// the one in DisableDiagramRules.
		/// </summary>
		public static void EnableDiagramRules(global::Microsoft.VisualStudio.Modeling.Store store)
		{
			if( store == null) throw new global::System.ArgumentNullException("store");
			global::Microsoft.VisualStudio.Modeling.RuleManager ruleManager = store.RuleManager;
			ruleManager.EnableRule(typeof(global::SOLVETRO.WelraVio.FixUpDiagram));
			ruleManager.EnableRule(typeof(global::SOLVETRO.WelraVio.DecoratorPropertyChanged));
			ruleManager.EnableRule(typeof(global::SOLVETRO.WelraVio.ConnectorRolePlayerChanged));
		}
		/// <summary>
		/// Turns off the same three rules on this store's RuleManager. While they are off, changes
		/// to the model do not trigger those rules. Pair each call with EnableDiagramRules so the
		/// rules do not stay off.
		/// </summary>
		public static void DisableDiagramRules(global::Microsoft.VisualStudio.Modeling.Store store)
		{
			if( store == null) throw new global::System.ArgumentNullException("store");
			global::Microsoft.VisualStudio.Modeling.RuleManager ruleManager = store.RuleManager;
			ruleManager.DisableRule(typeof(global::SOLVETRO.WelraVio.FixUpDiagram));
			ruleManager.DisableRule(typeof(global::SOLVETRO.WelraVio.DecoratorPropertyChanged));
			ruleManager.DisableRule(typeof(global::SOLVETRO.WelraVio.ConnectorRolePlayerChanged));
		}
		#endregion // Helper methods
		#region Static data
		private static global::System.Collections.Generic.Dictionary<global::System.Type, int> createElementMap;
		private static global::System.Collections.Generic.Dictionary<global::System.Type, int> createElementLinkMap;
		private static global::System.Resources.ResourceManager resourceManager;
		private static global::Microsoft.VisualStudio.Modeling.IElementVisitorFilter copyClosure;
		private static global::Microsoft.VisualStudio.Modeling.IElementVisitorFilter removeClosure;
		#endregion // Static data
		#endregion // Domain model reflection
		#region Serialization Helpers
		/// <summary>
		/// Initialize serialization helpers
		/// </summary>
		private void InitializeSerialization(global::Microsoft.VisualStudio.Modeling.Store store)
		{
			global::SOLVETRO.WelraVio.WelraVioSerializationHelper.Instance.InitializeSerialization(store);
		}
		#endregion // Serialization Helpers
	}
	#endregion // WelraVioDomainModel class
}

namespace SOLVETRO.WelraVio
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using Microsoft.VisualStudio.Modeling.Validation;

    /// <summary>
    /// Represents the domain class Board.
    /// This class inherits the <see cref="Microsoft.VisualStudio.Modeling.ModelElement"/> domain class.
    /// </summary>
	[CLSCompliant(true)]
    [ValidationState(ValidationState.Enabled)]
	[DomainObjectId("93adc404-4698-4472-8d15-5e92dc042e51")]
	[DescriptionResource("SOLVETRO.WelraVio.Board.Description", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
	[DisplayNameResource("SOLVETRO.WelraVio.Board.DisplayName", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DomainModelOwner(typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel))]
	public class Board : ModelElement
	{
		#region Constructors, domain class Id

		/// <summary>
		/// Initializes a new instance of the <see cref="Board"/> class
		/// when it is being rehydrated as part of deserialization, undo/redo, and so on.
		/// The Store is responsible for initializing the data structures.
		/// </summary>
		/// <param name="store">The store will contain the model element.</param>
		/// <param name="propertyAssignments">List of domain properties and their values to be assigned to the model element.</param>
		public Board(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), propertyAssignments)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Board"/> class in the given partition.
		/// </summary>
		/// <param name="partition">The partition in which the model element will be placed.</param>
		/// <param name="propertyAssignments">List of domain properties and their values to be assigned to the model element.</param>
		public Board(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <summary>
		/// Board domain class Id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x93adc404, 0x4698, 0x4472, 0x8d, 0x15, 0x5e, 0x92, 0xdc, 0x04, 0x2e, 0x51);
		#endregion
		#region Domain properties
		/// <summary>
		/// Name domain property Id.
		/// </summary>
		public static readonly Guid NameDomainPropertyId = new Guid(0x8c55339b, 0x363a, 0x454e, 0x85, 0x21, 0xc1, 0xab, 0x5e, 0x7e, 0x06, 0x15);

		/// <summary>
		/// Storage for domain property 'Name'.
		/// </summary>
        private string namePropertyStorage = string.Empty;
		/// <summary>
		/// Gets or sets the value of domain property 'Name'.
		/// </summary>
		[DescriptionResource("SOLVETRO.WelraVio.Board/Name.Description", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("SOLVETRO.WelraVio.Board/Name.DisplayName", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DomainObjectId("8c55339b-363a-454e-8521-c1ab5e7e0615")]
		public string Name
		{
			[DebuggerStepThrough]
			get
			{
				return this.namePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// Every assignment goes through the shared handler so that the store sees the
				// change and can record it for undo and raise change events; writing the field
				// directly would skip both.
				global::SOLVETRO.WelraVio.Board.NamePropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Value handler for the Board.Name domain property.
		/// </summary>
		internal sealed class NamePropertyHandler : DomainPropertyValueHandler<global::SOLVETRO.WelraVio.Board, string>
		{
			/// <summary>
			/// The private constructor leaves Instance as the only handler for this property; the
			/// store finds it through DomainPropertyId.
			/// </summary>
			private NamePropertyHandler() { }

			/// <summary>
			/// Gets the singleton instance of the Board.Name domain property value handler.
			/// </summary>
			public static readonly NamePropertyHandler Instance = new NamePropertyHandler();

			/// <summary>
			/// Gets the Id of the Board.Name domain property.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					// This has to return the same Guid that the DomainObjectId attribute on Name
					// carries, or the store links the handler to a different property.
					return NameDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets a strongly-typed value of the property on specified element.
			/// </summary>
			/// <param name="element">Element which owns the property.</param>
			/// <returns>Property value.</returns>
			public override sealed string GetValue(global::SOLVETRO.WelraVio.Board element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.namePropertyStorage;
			}

			/// <summary>
			/// Sets property value on an element.
			/// </summary>
			/// <param name="element">Element which owns the property.</param>
			/// <param name="newValue">New property value.</param>
			public override sealed void SetValue(global::SOLVETRO.WelraVio.Board element, string newValue)
			{
				if (element == null) throw new ArgumentNullException("element");

				// Reading through GetValue keeps the old value identical to what the getter
				// returns, so the comparison below sees exactly what callers see.
				string oldValue = GetValue(element);
				// Equal strings change nothing: no notifications are raised and nothing is
				// recorded. Null and the empty default are different values, so null replacing
				// empty still counts as a change.
				if (newValue != oldValue)
				{
					// ValueChanging must come before the field write and ValueChanged after it, so
					// listeners see the old value on the first call and the new value on the
					// second.
					ValueChanging(element, oldValue, newValue);
					element.namePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
      
      
      
		/// <summary>
		/// Implements domain property Id.
		/// </summary>
		public static readonly Guid ImplementsDomainPropertyId = new Guid(0x1db58c92, 0xd213, 0x4572, 0xa8, 0xeb, 0x20, 0xfa, 0x0d, 0xd4, 0x04, 0xf2);

		/// <summary>
		/// Storage for domain property 'Implements'.
		/// </summary>
        private string implementsPropertyStorage = string.Empty;
		/// <summary>
		/// Gets or sets the value of domain property 'Implements'.
		/// </summary>
		[DescriptionResource("SOLVETRO.WelraVio.Board/Implements.Description", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("SOLVETRO.WelraVio.Board/Implements.DisplayName", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DomainObjectId("1db58c92-d213-4572-a8eb-20fa0dd404f2")]
		public string Implements
		{
			[DebuggerStepThrough]
			get
			{
				return this.implementsPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// Implements is stored as a single free-form string; nothing here parses it or
				// checks whether it is empty.
				global::SOLVETRO.WelraVio.Board.ImplementsPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Value handler for the Board.Implements domain property.
		/// </summary>
		internal sealed class ImplementsPropertyHandler : DomainPropertyValueHandler<global::SOLVETRO.WelraVio.Board, string>
		{
			private ImplementsPropertyHandler() { }

			/// <summary>
			/// Gets the singleton instance of the Board.Implements domain property value handler.
			/// </summary>
			public static readonly ImplementsPropertyHandler Instance = new ImplementsPropertyHandler();

			/// <summary>
			/// Gets the Id of the Board.Implements domain property.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return ImplementsDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets a strongly-typed value of the property on specified element.
			/// </summary>
			/// <param name="element">Element which owns the property.</param>
			/// <returns>Property value.</returns>
			public override sealed string GetValue(global::SOLVETRO.WelraVio.Board element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.implementsPropertyStorage;
			}

			/// <summary>
			/// Sets property value on an element.
			/// </summary>
			/// <param name="element">Element which owns the property.</param>
			/// <param name="newValue">New property value.</param>
			public override sealed void SetValue(global::SOLVETRO.WelraVio.Board element, string newValue)
			{
				if (element == null) throw new ArgumentNullException("element");

				// As with Name, a change fires only when the value differs, and ValueChanging and
				// ValueChanged wrap the field write in that order.
				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.implementsPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
      
      
      
		/// <summary>
		/// Usings domain property Id.
		/// </summary>
		public static readonly Guid UsingsDomainPropertyId = new Guid(0x0b1137e8, 0x1af9, 0x4363, 0xb4, 0x7f, 0x7e, 0x03, 0x4e, 0x68, 0x43, 0x22);

		/// <summary>
		/// Storage for domain property 'Usings'.
		/// </summary>
        private string usingsPropertyStorage = string.Empty;
		/// <summary>
		/// Gets or sets the value of domain property 'Usings'.
		/// </summary>
		[DescriptionResource("SOLVETRO.WelraVio.Board/Usings.Description", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("SOLVETRO.WelraVio.Board/Usings.DisplayName", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DomainObjectId("0b1137e8-1af9-4363-b47f-7e034e684322")]
		public string Usings
		{
			[DebuggerStepThrough]
			get
			{
				return this.usingsPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// Usings is a single string as well, and this setter neither splits it nor
				// validates it.
				global::SOLVETRO.WelraVio.Board.UsingsPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Value handler for the Board.Usings domain property.
		/// </summary>
		internal sealed class UsingsPropertyHandler : DomainPropertyValueHandler<global::SOLVETRO.WelraVio.Board, string>
		{
			private UsingsPropertyHandler() { }

			/// <summary>
			/// Gets the singleton instance of the Board.Usings domain property value handler.
			/// </summary>
			public static readonly UsingsPropertyHandler Instance = new UsingsPropertyHandler();

			/// <summary>
			/// Gets the Id of the Board.Usings domain property.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return UsingsDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets a strongly-typed value of the property on specified element.
			/// </summary>
			/// <param name="element">Element which owns the property.</param>
			/// <returns>Property value.</returns>
			public override sealed string GetValue(global::SOLVETRO.WelraVio.Board element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.usingsPropertyStorage;
			}

			/// <summary>
			/// Sets property value on an element.
			/// </summary>
			/// <param name="element">Element which owns the property.</param>
			/// <param name="newValue">New property value.</param>
			public override sealed void SetValue(global::SOLVETRO.WelraVio.Board element, string newValue)
			{
				if (element == null) throw new ArgumentNullException("element");

				string oldValue = GetValue(element);
				// Setting the same string twice raises no events the second time, because equal
				// values return before any notification.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.usingsPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
        #endregion
        #region Association roles

        /// <summary>
        /// Gets the collection containing all <see cref="SOLVETRO.WelraVio.Element"/> that reference this element via the
        /// <see cref="SOLVETRO.WelraVio.BoardHasElements.Board"/> role.
        /// </summary>
        /// <remarks>This property provides more specific access to the inherited <see cref="ModelElement.ReferencingElements"/> collection.</remarks>
        public virtual LinkedElementCollection<global::SOLVETRO.WelraVio.Element> Element
        {
			[DebuggerStepThrough]
            get
            {
				// Board plays the owning role of BoardHasElements here; adding to or removing from
				// this collection creates or deletes those links.
				return GetRoleCollection<LinkedElementCollection<global::SOLVETRO.WelraVio.Element>, global::SOLVETRO.WelraVio.Element>(global::SOLVETRO.WelraVio.BoardHasElements.BoardDomainRoleId);
            }
        }
        #endregion
        #region Semantics
        /// <summary>
        /// Determines whether the target element is valid when pasting.
        /// This method applies to the pasting-using Toolbox.
        /// </summary>
        /// <param name="rootElement">Typically the rootElement, but it may be
        /// a descendant of the rootElement.</param>
        /// <param name="elementGroupPrototype">A group of mutually-referring elements
        /// (copied from somewhere) which can be used to test the merge.</param>
        /// <returns>True if the element can be merged; otherwise false.</returns>
        protected override bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
        {
            // A null prototype is a caller error, while a null root element only skips the Element
            // check below and falls back to the base rule.
            if (elementGroupPrototype == null)
                throw new ArgumentNullException("elementGroupPrototype");
            if (rootElement != null)
            {
				DomainClassInfo rootDomainClass = this.Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);
				// Any class derived from Element can be dropped onto a board, so Part, StartEvent
				// and StopEvent are all accepted by this single test.
				if (rootDomainClass.IsDerivedFrom(global::SOLVETRO.WelraVio.Element.DomainClassId))
					return true;
            }
            return base.CanMerge(rootElement, elementGroupPrototype);
		}
        
        /// <summary>
        /// Relates the current element to the root element using the appropriate role.
        /// When merging using the Toolbox, only the root element is assigned the correct partition;
        /// all other elements are placed in the default partition initially.
        /// You can override this method to fix up relationships between the elements that
        /// you are merging, and move the merged elements to other partitions, if required.
        /// This method applies to the pasting-using Toolbox.
        /// </summary>
        /// <remarks>
        /// This method is called once for each merged element.
        /// </remarks>
        /// <param name="sourceElement">The root element, or another element that is linked to the source tree.</param>
		/// <param name="elementGroup">The group of which the parent element is a member.</param>
        protected override void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
        {
            if (sourceElement == null)
                throw new ArgumentNullException("sourceElement");

            // An Element is attached through BoardHasElements. Returning early keeps the base
            // class from relating it a second time.
            global::SOLVETRO.WelraVio.Element element = sourceElement as global::SOLVETRO.WelraVio.Element;
            if (element != null)
            {
                this.Element.Add(element);
                return;
            }
			// If we are pasting, then these elements are being handled
			// through diagram copy paste code
			if (sourceElement is ExtensionElement)
			{
				// When this key is in the top-level transaction context, the merge is taking place
				// during a diagram copy and paste, and that code relates the extension elements
				// itself; relating them here too would link them twice.
				if (sourceElement.Store.TransactionManager.CurrentTransaction.TopLevelTransaction.Context.ContextInfo.ContainsKey("{9DAFD42A-DC0E-4d78-8C3F-8266B2CF8B33}"))
				{
					return;
				}
			}
            // Everything that is neither an Element nor a pasted extension element is handled by
            // the base merge rules.
            base.MergeRelate(sourceElement, elementGroup);
        }
        /// <summary>
        /// Remove links to the specified <paramref name="sourceElement"/>.
        /// This method applies to the pasting-using Toolbox.
        /// </summary>
        /// <param name="sourceElement">An element which is referenced by a merged element.</param>
        protected override void MergeDisconnect(ModelElement sourceElement)
        {
            if (sourceElement == null)
                throw new ArgumentNullException("sourceElement");

            global::SOLVETRO.WelraVio.Element element = sourceElement as global::SOLVETRO.WelraVio.Element;
            if (element != null)
            {
                // Remove links
				foreach (var link in BoardHasElements.GetLinks(this, element))
				{
					// Both roles are passed to Delete to limit the deletion to the link itself and
					// not cascade into the elements at either end.
					link.Delete(BoardHasElements.BoardDomainRoleId, BoardHasElements.ElementDomainRoleId);
				}
                return;
            }
            base.MergeDisconnect(sourceElement);
        }
        #endregion
        #region Constraints
		/// <summary>
		/// Validates moniker constraints to ensure uniqueness of moniker names within the configured scope.
		/// </summary>
		/// <param name="context">Validation context.</param>
		[ValidationMethod(
			ValidationCategories.Load |
			ValidationCategories.Save |
			ValidationCategories.Menu)]
		private void ValidateMonikerAmbiguity(ValidationContext context)
		{
			// This check is skipped while a serialization transaction is running, because monikers
			// are not all resolved until loading finishes.
			if (this.Store.InSerializationTransaction)
				return;

			var monikerResolvers = WelraVioSerializationHelper.Instance.GetMonikerResolvers(this.Store);

			// Iterate over all top-level elements.
			foreach (var element in this.Store.ElementDirectory.AllElements)
			{
				// Resolvers are looked up by the domain model that declares each element's class,
				// so elements from models without an entry are skipped.
				Guid currentDomainModelId = element.GetDomainClass().DomainModel.Id;

				// Get resolver for the current domain model. Skip the element if it's not defined in the map.
				IMonikerResolver resolver;
				if (!monikerResolvers.TryGetValue(currentDomainModelId, out resolver) || resolver == null)
					continue;

				// Process all SimpleMonikerResolver resolvers and ignore custom resolvers as they can't be supported.
				var simpleResolver = resolver as SimpleMonikerResolver;
				if (simpleResolver != null)
				{
					try
					{
						// Process element. An internal call to SimpleMonikerResolver.GetElementName can throw
						// an arbitrary exception and we will ignore it here. An AmbiguousMonikerException
						// is handled internally inside ProcessAddedElement and the caller can't handle this exception.
						simpleResolver.ProcessAddedElement(element);
					}
					catch (AmbiguousMonikerException ex)
					{
						// The logged error names both elements that clash, so a user can find
						// either of them on the board.
						context.LogError(
							String.Format(CultureInfo.CurrentCulture, WelraVioDomainModel.SingletonResourceManager.GetString("AmbiguousMoniker"), ex.Moniker, SerializationUtilities.GetElementName(element), SerializationUtilities.GetElementName(ex.Element)),
							"AmbiguousMoniker",
							this, ex.Element);
					}
				}
			}

			// Resetting every simple resolver afterwards clears the names recorded during this
			// pass; otherwise the next validation would report every element as a duplicate of
			// itself.
			foreach (IMonikerResolver resolver in monikerResolvers.Values)
			{
				// Process all SimpleMonikerResolver resolvers and ignore custom resolvers as they can't be supported.
				var simpleResolver = resolver as SimpleMonikerResolver;
				if (simpleResolver != null)
					simpleResolver.Reset();
			}

			// The map is cleared once the pass ends, so resolvers fetched for this run are not
			// reused by the next one.
			monikerResolvers.Clear();
		}		
		#endregion
	}
}

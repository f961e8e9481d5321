namespace SOLVETRO.WelraVio
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;

    /// <summary>
    /// Represents the domain class Part.
    /// This class inherits the <see cref="global::SOLVETRO.WelraVio.Element"/> domain class.
    /// </summary>
    [DebuggerDisplay("{GetType().Name,nq} (Name = {namePropertyStorage})")]
	[CLSCompliant(true)]
	[DomainObjectId("33fc33ee-b120-4196-93ed-abf52ba27d6e")]
	[DescriptionResource("SOLVETRO.WelraVio.Part.Description", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
	[DisplayNameResource("SOLVETRO.WelraVio.Part.DisplayName", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DomainModelOwner(typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel))]
	public class Part : global::SOLVETRO.WelraVio.Element
	{
		#region Constructors, domain class Id

		/// <summary>
		/// Initializes a new instance of the <see cref="Part"/> class
		/// when it is being rehydrated as part of deserialization, undo/redo, and so on.
		/// The Store is responsible for initializing the data structures.
		/// </summary>
		/// <param name="store">The store will contain the model element.</param>
		/// <param name="propertyAssignments">List of domain properties and their values to be assigned to the model element.</param>
		public Part(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), propertyAssignments)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Part"/> class in the given partition.
		/// </summary>
		/// <param name="partition">The partition in which the model element will be placed.</param>
		/// <param name="propertyAssignments">List of domain properties and their values to be assigned to the model element.</param>
		public Part(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <inheritdoc />
		public static new readonly Guid DomainClassId = new Guid(0x33fc33ee, 0xb120, 0x4196, 0x93, 0xed, 0xab, 0xf5, 0x2b, 0xa2, 0x7d, 0x6e);
		#endregion
		
		#region Domain properties
		/// <summary>
		/// Name domain property Id.
		/// </summary>
		public static readonly Guid NameDomainPropertyId = new Guid(0xa1881ed1, 0x7e5a, 0x43c1, 0xa8, 0xda, 0x6d, 0x8b, 0x5d, 0x1e, 0x12, 0xae);

		/// <summary>
		/// Storage for domain property 'Name'.
		/// </summary>
        private string namePropertyStorage = string.Empty;
		/// <summary>
		/// Gets or sets the value of domain property 'Name'.
		/// </summary>
		[ElementName]
		[DescriptionResource("SOLVETRO.WelraVio.Part/Name.Description", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("SOLVETRO.WelraVio.Part/Name.DisplayName", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DomainObjectId("a1881ed1-7e5a-43c1-a8da-6d8b5d1e12ae")]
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
				// Name on Part is separate from Board.Name and has its own property Id. The
				// ElementName attribute marks it as the element's name, which the moniker
				// ambiguity check relies on, so two parts with equal names can be reported as
				// ambiguous.
				global::SOLVETRO.WelraVio.Part.NamePropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Value handler for the Part.Name domain property.
		/// </summary>
		internal sealed class NamePropertyHandler : DomainPropertyValueHandler<global::SOLVETRO.WelraVio.Part, string>
		{
			private NamePropertyHandler() { }

			/// <summary>
			/// Gets the singleton instance of the Part.Name domain property value handler.
			/// </summary>
			public static readonly NamePropertyHandler Instance = new NamePropertyHandler();

			/// <summary>
			/// Gets the Id of the Part.Name domain property.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					// This Guid must match the DomainObjectId on Part.Name, because the store maps
					// the handler to the property through this Id.
					return NameDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets a strongly-typed value of the property on specified element.
			/// </summary>
			/// <param name="element">Element which owns the property.</param>
			/// <returns>Property value.</returns>
			public override sealed string GetValue(global::SOLVETRO.WelraVio.Part element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.namePropertyStorage;
			}

			/// <summary>
			/// Sets property value on an element.
			/// </summary>
			/// <param name="element">Element which owns the property.</param>
			/// <param name="newValue">New property value.</param>
			public override sealed void SetValue(global::SOLVETRO.WelraVio.Part element, string newValue)
			{
				if (element == null) throw new ArgumentNullException("element");

				string oldValue = GetValue(element);
				// Assigning the current value again is a no-op; only a real change is recorded and
				// notified.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.namePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
      
      
      
		/// <summary>
		/// PartType domain property Id.
		/// </summary>
		public static readonly Guid PartTypeDomainPropertyId = new Guid(0x61baeeb2, 0x6b97, 0x40ca, 0xb3, 0x89, 0xf4, 0xfd, 0x10, 0x92, 0xbf, 0x8a);

		/// <summary>
		/// Storage for domain property 'PartType'.
		/// </summary>
        private string partTypePropertyStorage = string.Empty;
		/// <summary>
		/// Gets or sets the value of domain property 'PartType'.
		/// </summary>
		[DescriptionResource("SOLVETRO.WelraVio.Part/PartType.Description", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("SOLVETRO.WelraVio.Part/PartType.DisplayName", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DomainObjectId("61baeeb2-6b97-40ca-b389-f4fd1092bf8a")]
		public string PartType
		{
			[DebuggerStepThrough]
			get
			{
				return this.partTypePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// PartType is an unchecked string; nothing in this class checks it against any
				// list of types, and it may be left empty.
				global::SOLVETRO.WelraVio.Part.PartTypePropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Value handler for the Part.PartType domain property.
		/// </summary>
		internal sealed class PartTypePropertyHandler : DomainPropertyValueHandler<global::SOLVETRO.WelraVio.Part, string>
		{
			private PartTypePropertyHandler() { }

			/// <summary>
			/// Gets the singleton instance of the Part.PartType domain property value handler.
			/// </summary>
			public static readonly PartTypePropertyHandler Instance = new PartTypePropertyHandler();

			/// <summary>
			/// Gets the Id of the Part.PartType domain property.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return PartTypeDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets a strongly-typed value of the property on specified element.
			/// </summary>
			/// <param name="element">Element which owns the property.</param>
			/// <returns>Property value.</returns>
			public override sealed string GetValue(global::SOLVETRO.WelraVio.Part element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.partTypePropertyStorage;
			}

			/// <summary>
			/// Sets property value on an element.
			/// </summary>
			/// <param name="element">Element which owns the property.</param>
			/// <param name="newValue">New property value.</param>
			public override sealed void SetValue(global::SOLVETRO.WelraVio.Part element, string newValue)
			{
				if (element == null) throw new ArgumentNullException("element");

				string oldValue = GetValue(element);
				// ValueChanging is raised before the field changes and ValueChanged after it, and
				// both are raised only when the string actually differs.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.partTypePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
        #endregion

	}
}

namespace SOLVETRO.WelraVio
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;

    /// <summary>
    /// DomainRelationship ElementReferencesTargetElement
    /// Reference relationship from a source Element to a target Element (a flow).
    /// </summary>
	[CLSCompliant(true)]
	[DomainRelationship(IsEmbedding = false)]
	[DomainObjectId("d3a85c1e-6b47-4f29-a0d8-7c1e5f3b9a26")]
	[DescriptionResource("SOLVETRO.WelraVio.ElementReferencesTargetElement.Description", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
	[DisplayNameResource("SOLVETRO.WelraVio.ElementReferencesTargetElement.DisplayName", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DomainModelOwner(typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel))]
	public partial class ElementReferencesTargetElement : ElementLink
	{
		#region Constructors, domain class Id

		/// <summary>
		/// ElementReferencesTargetElement domain class Id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0xd3a85c1e, 0x6b47, 0x4f29, 0xa0, 0xd8, 0x7c, 0x1e, 0x5f, 0x3b, 0x9a, 0x26);

		/// <summary>
		/// Constructor
		/// Creates a ElementReferencesTargetElement link in the same Partition as the given Element
		/// </summary>
		/// <param name="source">Element to use as the source of the relationship.</param>
		/// <param name="target">Element to use as the target of the relationship.</param>
		public ElementReferencesTargetElement(Element source, Element target)
			: base((source != null ? source.Partition : null), new RoleAssignment[]{new RoleAssignment(ElementReferencesTargetElement.SourceElementDomainRoleId, source), new RoleAssignment(ElementReferencesTargetElement.TargetElementDomainRoleId, target)}, null)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="partition">Partition where new link is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments.</param>
		/// <param name="propertyAssignments">List of properties assignments to set on the new link.</param>
		public ElementReferencesTargetElement(Partition partition, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion

		#region SourceElement domain role code

		/// <summary>
		/// SourceElement domain role Id.
		/// </summary>
		public static readonly Guid SourceElementDomainRoleId = new Guid(0x4f1c8b92, 0x3d5e, 0x4a07, 0x96, 0x2b, 0x1e, 0x7d, 0x5a, 0xc3, 0x80, 0x4f);

		/// <summary>
		/// DomainRole SourceElement
		/// </summary>
		public virtual Element SourceElement
		{
			[DebuggerStepThrough]
			get
			{
				return (Element)DomainRoleInfo.GetRolePlayer(this, SourceElementDomainRoleId);
			}
		}
		#endregion

		#region TargetElement domain role code

		/// <summary>
		/// TargetElement domain role Id.
		/// </summary>
		public static readonly Guid TargetElementDomainRoleId = new Guid(0xa7e2d054, 0x9c18, 0x4b63, 0x8f, 0x41, 0x0b, 0x6a, 0x2c, 0x9e, 0x57, 0xd3);

		/// <summary>
		/// DomainRole TargetElement
		/// </summary>
		public virtual Element TargetElement
		{
			[DebuggerStepThrough]
			get
			{
				return (Element)DomainRoleInfo.GetRolePlayer(this, TargetElementDomainRoleId);
			}
		}
		#endregion

		#region Domain properties
		/// <summary>
		/// Type domain property Id.
		/// </summary>
		public static readonly Guid TypeDomainPropertyId = new Guid(0x61d9a3f7, 0x2b84, 0x4e1c, 0xa5, 0x3e, 0x8d, 0x0f, 0x7b, 0x26, 0xc1, 0x98);

		/// <summary>
		/// Storage for domain property 'Type'.
		/// </summary>
        private string typePropertyStorage = "(string)";
		/// <summary>
		/// Gets or sets the value of domain property 'Type'.
		/// </summary>
		[DescriptionResource("SOLVETRO.WelraVio.ElementReferencesTargetElement/Type.Description", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("SOLVETRO.WelraVio.ElementReferencesTargetElement/Type.DisplayName", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DomainObjectId("61d9a3f7-2b84-4e1c-a53e-8d0f7b26c198")]
		public string Type
		{
			[DebuggerStepThrough]
			get
			{
				return this.typePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				global::SOLVETRO.WelraVio.ElementReferencesTargetElement.TypePropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Value handler for the ElementReferencesTargetElement.Type domain property.
		/// </summary>
		internal sealed class TypePropertyHandler : DomainPropertyValueHandler<global::SOLVETRO.WelraVio.ElementReferencesTargetElement, string>
		{
			private TypePropertyHandler() { }

			/// <summary>
			/// Gets the singleton instance of the ElementReferencesTargetElement.Type domain property value handler.
			/// </summary>
			public static readonly TypePropertyHandler Instance = new TypePropertyHandler();

			/// <summary>
			/// Gets the Id of the ElementReferencesTargetElement.Type domain property.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return TypeDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets a strongly-typed value of the property on specified element.
			/// </summary>
			/// <param name="element">Element which owns the property.</param>
			/// <returns>Property value.</returns>
			public override sealed string GetValue(global::SOLVETRO.WelraVio.ElementReferencesTargetElement element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.typePropertyStorage;
			}

			/// <summary>
			/// Sets property value on an element.
			/// </summary>
			/// <param name="element">Element which owns the property.</param>
			/// <param name="newValue">New property value.</param>
			public override sealed void SetValue(global::SOLVETRO.WelraVio.ElementReferencesTargetElement element, string newValue)
			{
				if (element == null) throw new ArgumentNullException("element");

				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.typePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
      
		/// <summary>
		/// InputName domain property Id.
		/// </summary>
		public static readonly Guid InputNameDomainPropertyId = new Guid(0x0e5b7c29, 0x4a13, 0x4d86, 0x9b, 0x72, 0x5f, 0x1c, 0x8e, 0x3a, 0x6d, 0x04);

		/// <summary>
		/// Storage for domain property 'InputName'.
		/// </summary>
        private string inputNamePropertyStorage = "Process";
		/// <summary>
		/// Gets or sets the value of domain property 'InputName'.
		/// </summary>
		[DescriptionResource("SOLVETRO.WelraVio.ElementReferencesTargetElement/InputName.Description", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("SOLVETRO.WelraVio.ElementReferencesTargetElement/InputName.DisplayName", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DomainObjectId("0e5b7c29-4a13-4d86-9b72-5f1c8e3a6d04")]
		public string InputName
		{
			[DebuggerStepThrough]
			get
			{
				return this.inputNamePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				global::SOLVETRO.WelraVio.ElementReferencesTargetElement.InputNamePropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Value handler for the ElementReferencesTargetElement.InputName domain property.
		/// </summary>
		internal sealed class InputNamePropertyHandler : DomainPropertyValueHandler<global::SOLVETRO.WelraVio.ElementReferencesTargetElement, string>
		{
			private InputNamePropertyHandler() { }

			/// <summary>
			/// Gets the singleton instance of the ElementReferencesTargetElement.InputName domain property value handler.
			/// </summary>
			public static readonly InputNamePropertyHandler Instance = new InputNamePropertyHandler();

			/// <summary>
			/// Gets the Id of the ElementReferencesTargetElement.InputName domain property.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return InputNameDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets a strongly-typed value of the property on specified element.
			/// </summary>
			/// <param name="element">Element which owns the property.</param>
			/// <returns>Property value.</returns>
			public override sealed string GetValue(global::SOLVETRO.WelraVio.ElementReferencesTargetElement element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.inputNamePropertyStorage;
			}

			/// <summary>
			/// Sets property value on an element.
			/// </summary>
			/// <param name="element">Element which owns the property.</param>
			/// <param name="newValue">New property value.</param>
			public override sealed void SetValue(global::SOLVETRO.WelraVio.ElementReferencesTargetElement element, string newValue)
			{
				if (element == null) throw new ArgumentNullException("element");

				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.inputNamePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
      
		/// <summary>
		/// OutputName domain property Id.
		/// </summary>
		public static readonly Guid OutputNameDomainPropertyId = new Guid(0xc84f1a6d, 0x5e92, 0x4b37, 0x81, 0x0c, 0x3a, 0x7e, 0x9d, 0x52, 0xf6, 0x1b);

		/// <summary>
		/// Storage for domain property 'OutputName'.
		/// </summary>
        private string outputNamePropertyStorage = "Result";
		/// <summary>
		/// Gets or sets the value of domain property 'OutputName'.
		/// </summary>
		[DescriptionResource("SOLVETRO.WelraVio.ElementReferencesTargetElement/OutputName.Description", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("SOLVETRO.WelraVio.ElementReferencesTargetElement/OutputName.DisplayName", typeof(global::SOLVETRO.WelraVio.WelraVioDomainModel), "SOLVETRO.WelraVio.GeneratedCode.DomainModelResx")]
		[DomainObjectId("c84f1a6d-5e92-4b37-810c-3a7e9d52f61b")]
		public string OutputName
		{
			[DebuggerStepThrough]
			get
			{
				return this.outputNamePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				global::SOLVETRO.WelraVio.ElementReferencesTargetElement.OutputNamePropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Value handler for the ElementReferencesTargetElement.OutputName domain property.
		/// </summary>
		internal sealed class OutputNamePropertyHandler : DomainPropertyValueHandler<global::SOLVETRO.WelraVio.ElementReferencesTargetElement, string>
		{
			private OutputNamePropertyHandler() { }

			/// <summary>
			/// Gets the singleton instance of the ElementReferencesTargetElement.OutputName domain property value handler.
			/// </summary>
			public static readonly OutputNamePropertyHandler Instance = new OutputNamePropertyHandler();

			/// <summary>
			/// Gets the Id of the ElementReferencesTargetElement.OutputName domain property.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return OutputNameDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets a strongly-typed value of the property on specified element.
			/// </summary>
			/// <param name="element">Element which owns the property.</param>
			/// <returns>Property value.</returns>
			public override sealed string GetValue(global::SOLVETRO.WelraVio.ElementReferencesTargetElement element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.outputNamePropertyStorage;
			}

			/// <summary>
			/// Sets property value on an element.
			/// </summary>
			/// <param name="element">Element which owns the property.</param>
			/// <param name="newValue">New property value.</param>
			public override sealed void SetValue(global::SOLVETRO.WelraVio.ElementReferencesTargetElement element, string newValue)
			{
				if (element == null) throw new ArgumentNullException("element");

				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.outputNamePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion

		#region SourceElement link accessor
		/// <summary>
		/// Get the list of ElementReferencesTargetElement links to a Element.
		/// </summary>
		/// <param name="sourceElementInstance">The Element whose outgoing links are wanted.</param>
		public static ReadOnlyCollection<global::SOLVETRO.WelraVio.ElementReferencesTargetElement> GetLinksToTargetElement(global::SOLVETRO.WelraVio.Element sourceElementInstance)
		{
			return DomainRoleInfo.GetElementLinks<global::SOLVETRO.WelraVio.ElementReferencesTargetElement>(sourceElementInstance, global::SOLVETRO.WelraVio.ElementReferencesTargetElement.SourceElementDomainRoleId);
		}
		#endregion

	}
}

// Stand-in for the Visual Studio modeling SDK's design-time part (not available here): resource-based display
// names and descriptions, and the modeling toolbox item.
namespace Microsoft.VisualStudio.Modeling.Design
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public sealed class DisplayNameResourceAttribute : Attribute
    {
        public DisplayNameResourceAttribute(string resourceKey, Type resourceOwner, string resourceBaseName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public sealed class DescriptionResourceAttribute : Attribute
    {
        public DescriptionResourceAttribute(string resourceKey, Type resourceOwner, string resourceBaseName)
        {
        }
    }

    /// <summary>A toolbox item that carries the prototype of the elements it creates.</summary>
    public class ModelingToolboxItem : System.Drawing.Design.ToolboxItem
    {
        public ModelingToolboxItem(string id, int position, string displayName, Bitmap bitmap, string tabNameId, string tabDisplayName, string helpKeyword, string description, ElementGroupPrototype prototype, ICollection<ToolboxItemFilterAttribute> filters)
        {
            this.DisplayName = displayName;
            this.Bitmap = bitmap;
            this.TabDisplayName = tabDisplayName;
            this.Description = description;
            this.Prototype = prototype;
            this.Filter = new List<ToolboxItemFilterAttribute>(filters).ToArray();
        }

        /// <summary>The display name of the toolbox tab the item sits on.</summary>
        public string TabDisplayName { get; private set; }

        /// <summary>The prototype a drop merges into its target (null for a tool that creates no element).</summary>
        public ElementGroupPrototype Prototype { get; private set; }
    }
}

/*
 * Opens a modal type browser over named assembly groups that subclasses supply, returning the
 * picked Type or the unchanged value. CoreTypesEditor offers one group holding the assembly that
 * defines object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using Solvano.TypeBrowser;

namespace Solvano.TypeBrowser.Editor
{
	#region base editor
	public abstract class TypeBrowserEditor : UITypeEditor
	{
		protected abstract IDictionary<string, IEnumerable<Assembly>> GetAssemblies(ITypeDescriptorContext context, IServiceProvider provider);

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Type type = value as Type;

			// A Type value becomes the dialog's starting selection; any other value, including
			// null, opens it without one.
			var selector = type != null ? new TypeBrowserDialog( GetAssemblies(context,provider), type) : new TypeBrowserDialog(GetAssemblies(context,provider));

			// Any result other than true keeps the original value.
			if (selector.ShowDialog() == true)
			{
				return selector.SelectedType;				
			}
			return value;
		}
	}
	#endregion

	#region instances
	public class CoreTypesEditor : TypeBrowserEditor
	{
		protected override IDictionary<string, IEnumerable<Assembly>> GetAssemblies(ITypeDescriptorContext context, IServiceProvider provider)
		{
			// One group only, containing the assembly that defines object.
			return new Dictionary<string, IEnumerable<Assembly>> { { "core types", new List<Assembly> {  Assembly.GetAssembly(typeof(object)) } } };
		}
	}
	#endregion
}

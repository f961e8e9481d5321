/*
 * Supplies the type browser editor with assemblies, grouped by the Visual Studio project that
 * holds the item being edited. It takes the first selected item, reads the ProjectGuid element
 * from that project's file, finds the project hierarchy from that GUID, and gets the hierarchy's
 * type discovery service from the dynamic type service. Each discovered type's assembly is filed
 * once, under the current project if its name equals the project's AssemblyName property, or under
 * the referenced projects otherwise. Any exception gives back a single empty group instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Xml;
using EnvDTE;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Design;
using Microsoft.VisualStudio.Shell.Interop;
using Solvano.TypeBrowser.Editor;
using IServiceProvider = System.IServiceProvider;

namespace Solvano.TypeBrowser.VsIntegration
{
    /// <summary>
    /// Visual Studio integrated type browser editor.
    /// </summary>
    public class VisualStudioIntegratedTypeBrowserEditor : TypeBrowserEditor
    {
        /// <summary>
        /// Retrieves the assemblies with their names that should be available for browsing depending on the current context.
        /// </summary>
        /// <param name="context">Context to use for source retrieval.</param>
        /// <param name="provider">Service provider to use.</param>
        /// <returns>
        /// A mapping of group names to assemblies which in turn should be available for browsing.
        /// </returns>
        protected override IDictionary<string, IEnumerable<Assembly>> GetAssemblies(ITypeDescriptorContext context, IServiceProvider provider)
        {
            try
            {
                var retVal = new Dictionary<string, IEnumerable<Assembly>>();

                var dynamicTypeService = (DynamicTypeService) context.GetService(typeof (DynamicTypeService));
                var dte = (DTE) context.GetService(typeof (DTE));

                // EnvDTE collections count from 1, so this is the first selected item.
                var item = dte.SelectedItems.Item(1);
                var project = item.ProjectItem.ContainingProject;
                string projectGuid = null;
                using (var reader = XmlReader.Create(project.FileName))
                {
                    reader.MoveToContent();
                    object elementName = reader.NameTable.Add("ProjectGuid");
                    while (reader.Read())
                    {
                        if (object.Equals(reader.LocalName, elementName))
                        {
                            // Only the first ProjectGuid element is read. If the file has none,
                            // projectGuid stays null, the Guid constructor below throws, and the
                            // catch returns the fallback group.
                            projectGuid = reader.ReadElementContentAsString();
                            break;
                        }
                    }
                }

                // The project's DTE object is wrapped as a managed service provider, which
                // VsShellUtilities needs to look up the hierarchy by GUID.
                IServiceProvider serviceProvider = new ServiceProvider(project.DTE as Microsoft.VisualStudio.OLE.Interop.IServiceProvider);
                var hierarchy = VsShellUtilities.GetHierarchy(serviceProvider, new Guid(projectGuid));

                var discoveryService = dynamicTypeService.GetTypeDiscoveryService(hierarchy);

                object propVal = null;
                // The root item's extension object is the project's automation object, whose
                // Properties hold the AssemblyName compared below.
                hierarchy.GetProperty(VSConstants.VSITEMID_ROOT, (int) __VSHPROPID.VSHPROPID_ExtObject, out propVal);
                var currentProject = (Project) propVal;
                
                var assembliesParentProjects = new List<Assembly>();
                var assembliesCurrentProject = new List<Assembly>();

                foreach (Type type in discoveryService.GetTypes(typeof(object), false))
                {
                    // An assembly already in either list is skipped. For example, ten types from
                    // one library add that library only once.
                    if (assembliesParentProjects.All(el => el.FullName != type.Assembly.FullName)
                        && assembliesCurrentProject.All(el => el.FullName != type.Assembly.FullName))
                        if ((type.Assembly.GetName().Name != (string) currentProject.Properties.Item("AssemblyName").Value))
                            assembliesParentProjects.Add(type.Assembly);
                        else
                            assembliesCurrentProject.Add(type.Assembly);
                }

                // Both groups are added even when they are empty.
                retVal.Add("Current Project", assembliesCurrentProject);
                retVal.Add("Referenced Projects", assembliesParentProjects);
                return retVal;
            }
            catch
            {
                // Failures land here, such as having no selected item, a missing service or an
                // unreadable project file.
                var retVal = new Dictionary<string, IEnumerable<Assembly>>();
                retVal.Add("No items available", new List<Assembly>());
                return retVal;
            }
        }
    }
}

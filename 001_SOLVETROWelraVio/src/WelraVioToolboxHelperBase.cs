using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Drawing.Design;

namespace SOLVETRO.WelraVio
{
    /// <summary>
    /// Class implements membership in the
    /// DslModeling designer extensibility mechanism.
    /// The basic role is to return valid ModelingToolboxItem values.
    /// </summary>
    public abstract class WelraVioToolboxHelperBase
    {
        #region Fields
        /// <summary>
        /// Toolbox Filter string
        /// </summary>
        public const string ToolboxFilterString = "WelraVio.1.0";

        /// <summary>
        /// Connection Filter string
        /// </summary>
        public const string ConnectionFilterString = "Connection.1.0";
        
        private Store toolboxStore;
        private IServiceProvider serviceProvider;
        /// <summary>
        /// Keyed by item Id; holds null results too, so an unknown Id is only resolved once and
        /// then served from the cache as null.
        /// </summary>
        private Dictionary<string, ModelingToolboxItem> toolboxItemCache = new Dictionary<string, ModelingToolboxItem>();
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="serviceProvider">If serviceProvider is null</param>
        protected WelraVioToolboxHelperBase(IServiceProvider serviceProvider)
        {
            // Fails early here rather than later, when ToolboxStore passes the provider to the
            // Store constructor.
            if (serviceProvider == null) throw new ArgumentNullException("serviceProvider");
            
            this.serviceProvider = serviceProvider;
        }
        #endregion

        #region Methods
        /// <summary>
        ///  Return the service passed in to the constructor.
        /// </summary>
        protected IServiceProvider ServiceProvider
        {
            get { return serviceProvider; }
        }

        /// <summary>
        /// Return default tab information.
        /// </summary>
        public static string DefaultToolboxTabName
        {
            get
            { 
                return WelraVioDomainModel.SingletonResourceManager.GetString("WelraVioToolboxTab", CultureInfo.CurrentUICulture);
            }
        }

        /// <summary>
        ///  Returns the number of toolbox items in the default toolbox tab.
        /// </summary>
        public static int DefaultToolboxTabToolboxItemsCount
        {
            // Must match the number of cases in GetToolboxItem (connection, part, input event,
            // output event), which carry indexes 1 to 4.
            get { return 4; }
        }
        #region IToolboxHelper methods

        /// <summary>
        /// Called by the Visual Studio environment when the toolbox items used by the tab manager need to be created.
        /// </summary>
        public virtual IList<ModelingToolboxItem> CreateToolboxItems() 
        {
            // Returns an empty list; items are produced on demand through GetToolboxItemData by Id
            // instead.
            return new List<ModelingToolboxItem>();
        }
                    
        /// <summary>
        ///  Creates a prototype (an ElementGroupPrototype) used to create a new instance for a single element of domainClassId.
        /// </summary>
        /// <param name="store">the store in which to create the instance</param>
        /// <param name="domainClassId">the type to create an instance of . this type must derive from Microsoft.VisualStudio.Modeling.ModelElement.</param>
        /// <returns>cloned instance of an ElementGroupPrototype.</returns>
        /// <remarks>
        /// Assume the domainClass is a simple element, create a new element using
        /// the passed in store, then add it to an ElementGroup
        /// </remarks>
        protected virtual ElementGroupPrototype CreateElementToolPrototype(Store store, Guid domainClassId)
        {
            // The element is created in the given store, so the caller must hold an open
            // transaction there; the private GetToolboxItem opens one around this call.
            ModelElement toolElement = store.ElementFactory.CreateElement(domainClassId);
            ElementGroup group = new ElementGroup(store.DefaultPartition);
            // The second argument asks AddGraph to include the element's embedded children, so the
            // prototype carries the whole subtree.
            group.AddGraph(toolElement, true);
            return group.CreatePrototype();
        }
                
        /// <summary>
        /// Methods to support tool box items.
        /// </summary>
        /// <remarks>
        /// This method is called to get the specific ModelingToolBoxItem for the
        /// specific domain diagram, defined by the parameter passed in.
        /// </remarks>
        /// <param name="itemId">Tool item string Id.</param>
        /// <param name="store">Document data being worked on.</param>
        /// <returns>The modeling toolbox item for the specified toolboxItem.</returns>
        public virtual ModelingToolboxItem GetToolboxItem(string itemId, Store store)
        {

            // Stays null for an Id that matches no case, and callers treat null as an unresolved
            // item.
            ModelingToolboxItem toolboxItem = null;

            // Null or empty Id and null store both give null instead of throwing;
            // GetToolboxItemData turns that null into an InvalidOperationException.
            if (String.IsNullOrEmpty(itemId))
            {
                return null;
            }
            if (store == null)
            {
                return null;
            }

            ResourceManager rm = WelraVioDomainModel.SingletonResourceManager;
            CultureInfo ci = CultureInfo.CurrentUICulture;


		    switch (itemId)
		    {
		        #region ConnectionToolboxItem ModelingToolboxItem
		        case "SOLVETRO.WelraVio.ConnectionToolboxItem":
		            // Get resource strings for the toolbox item.
                    string connectionName = "SOLVETRO.WelraVio.ConnectionToolboxItem";
                    // Position of the item within the tab; the four items use 1 to 4.
                    int connectionToolboxIndex = 1;
                    string connectionToolboxLabel = rm.GetString("ConnectionToolboxItem", ci);
		            Bitmap connectionToolboxBitmap = (Bitmap)ImageHelper.GetImage(rm.GetObject("ConnectionToolboxBitmap", ci));		            
                    string connectionTabName = "SOLVETRO.WelraVio.WelraVioToolboxTab";
                    string connectionTabDisplayName = rm.GetString("WelraVioToolboxTab", ci);
                    string connectionToolTipText = "Connection";
		            string connectionDescription = rm.GetString("ConnectionToolboxTooltip", ci);
                    // The Require filter ties the tool to designers exposing "WelraVio.1.0"; the
                    // second, non-required filter marks it as a connection tool.
                    ToolboxItemFilterAttribute[] connectionFilterCollection = new ToolboxItemFilterAttribute[2] 
		            { 
			            new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require),
			            new ToolboxItemFilterAttribute(ConnectionFilterString) 
		            };

                    // Create connection item; there is no element being created by this tool and hence
                    // "null" for ElementGroupPrototype argument.
		            toolboxItem = new ModelingToolboxItem(connectionName,
                                                          connectionToolboxIndex,
                                                          connectionToolboxLabel,
                                                          connectionToolboxBitmap,
                                                          connectionTabName,
                                                          connectionTabDisplayName,
                                                          connectionToolTipText,
                                                          connectionDescription,
		                                                  null,
		                                                  connectionFilterCollection);
		            break;
		        #endregion
		        #region PartToolboxItem ModelingToolboxItem
		        case "SOLVETRO.WelraVio.PartToolboxItem":
		            // Get resource strings for the toolbox item.
                    string partName = "SOLVETRO.WelraVio.PartToolboxItem";
                    int partToolboxIndex = 2;
                    string partToolboxLabel = rm.GetString("PartToolboxItem", ci);
		            Bitmap partToolboxBitmap = (Bitmap)ImageHelper.GetImage(rm.GetObject("PartToolboxBitmap", ci));
                    string partTabName = "SOLVETRO.WelraVio.WelraVioToolboxTab";
                    string partTabDisplayName = rm.GetString("WelraVioToolboxTab", ci);
                    string partToolTipText = "Part";
		            string partDescription = rm.GetString("PartToolboxTooltip", ci);
		            // Create element prototype
		            ElementGroupPrototype partPrototype = this.CreateElementToolPrototype(store, Part.DomainClassId);
		            ToolboxItemFilterAttribute[] partFilterCollection = new ToolboxItemFilterAttribute[1] 
		            { 
			            new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require),
		            };
		            toolboxItem = new ModelingToolboxItem(partName,
                                                          partToolboxIndex,
                                                          partToolboxLabel,
                                                          partToolboxBitmap,
                                                          partTabName,
                                                          partTabDisplayName,
                                                          partToolTipText,
                                                          partDescription,
		                                                  partPrototype,
		                                                  partFilterCollection);
		            break;
		        #endregion
		        #region InputEventToolboxItem ModelingToolboxItem
		        case "SOLVETRO.WelraVio.InputEventToolboxItem":
		            // Get resource strings for the toolbox item.
                    string inputEventName = "SOLVETRO.WelraVio.InputEventToolboxItem";
                    int inputEventToolboxIndex = 3;
                    string inputEventToolboxLabel = rm.GetString("InputEventToolboxItem", ci);
		            Bitmap inputEventToolboxBitmap = (Bitmap)ImageHelper.GetImage(rm.GetObject("InputEventToolboxBitmap", ci));
                    string inputEventTabName = "SOLVETRO.WelraVio.WelraVioToolboxTab";
                    string inputEventTabDisplayName = rm.GetString("WelraVioToolboxTab", ci);
                    string inputEventToolTipText = "InputEvent";
		            string inputEventDescription = rm.GetString("InputEventToolboxTooltip", ci);
		            // Create element prototype
		            ElementGroupPrototype inputEventPrototype = this.CreateElementToolPrototype(store, StartEvent.DomainClassId);
		            ToolboxItemFilterAttribute[] inputEventFilterCollection = new ToolboxItemFilterAttribute[1] 
		            { 
			            new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require),
		            };
		            toolboxItem = new ModelingToolboxItem(inputEventName,
                                                          inputEventToolboxIndex,
                                                          inputEventToolboxLabel,
                                                          inputEventToolboxBitmap,
                                                          inputEventTabName,
                                                          inputEventTabDisplayName,
                                                          inputEventToolTipText,
                                                          inputEventDescription,
		                                                  inputEventPrototype,
		                                                  inputEventFilterCollection);
		            break;
		        #endregion
		        #region OutputEventToolboxItem ModelingToolboxItem
		        case "SOLVETRO.WelraVio.OutputEventToolboxItem":
		            // Get resource strings for the toolbox item.
                    string outputEventName = "SOLVETRO.WelraVio.OutputEventToolboxItem";
                    int outputEventToolboxIndex = 4;
                    string outputEventToolboxLabel = rm.GetString("OutputEventToolboxItem", ci);
		            Bitmap outputEventToolboxBitmap = (Bitmap)ImageHelper.GetImage(rm.GetObject("OutputEventToolboxBitmap", ci));
                    string outputEventTabName = "SOLVETRO.WelraVio.WelraVioToolboxTab";
                    string outputEventTabDisplayName = rm.GetString("WelraVioToolboxTab", ci);
                    string outputEventToolTipText = "OutputEvent";
		            string outputEventDescription = rm.GetString("OutputEventToolboxTooltip", ci);
		            // Create element prototype
		            ElementGroupPrototype outputEventPrototype = this.CreateElementToolPrototype(store, StopEvent.DomainClassId);
		            ToolboxItemFilterAttribute[] outputEventFilterCollection = new ToolboxItemFilterAttribute[1] 
		            { 
			            new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require),
		            };
		            toolboxItem = new ModelingToolboxItem(outputEventName,
                                                          outputEventToolboxIndex,
                                                          outputEventToolboxLabel,
                                                          outputEventToolboxBitmap,
                                                          outputEventTabName,
                                                          outputEventTabDisplayName,
                                                          outputEventToolTipText,
                                                          outputEventDescription,
		                                                  outputEventPrototype,
		                                                  outputEventFilterCollection);
		            break;
		        #endregion
			}
		
            return toolboxItem;
        }

        /// <summary>
        /// Make sure we have a store to work with.
        /// </summary>
        protected Store ToolboxStore
        {
            get
            {
                // The store is built once per helper and reused for every prototype; it is freed
                // on process exit or domain unload, after which the next access builds a new one.
                if ((toolboxStore == null))
                {
                    toolboxStore = new Store(this.ServiceProvider, new Type[0]);
                    // Shared by both events; the null check keeps the second event, or a later
                    // one, from disposing twice.
                    EventHandler handler = delegate
                    {
                        if ((toolboxStore != null))
                        {
                            toolboxStore.Dispose();
                        }
                        
                        toolboxStore = null;
                    };
                    AppDomain.CurrentDomain.ProcessExit += new EventHandler(handler.Invoke);
                    AppDomain.CurrentDomain.DomainUnload += new EventHandler(handler.Invoke);
                    // Domain models are loaded after the store exists so that Part, StartEvent and
                    // StopEvent class Ids resolve in it.
                    this.toolboxStore.LoadDomainModels(new Type[] { typeof(WelraVioDomainModel) });
                }
                return toolboxStore;
            }
        }

        /// <summary>
        /// Returns tool box item.
        /// </summary>
        /// <param name="itemId">Item ID</param>
        /// <returns><see cref="ModelingToolboxItem"/></returns>
        private ModelingToolboxItem GetToolboxItem(string itemId)
        {
            ModelingToolboxItem toolboxItem = null;
            // Only the first request per Id builds the item; later requests reuse the same
            // instance and its prototype.
            if (!toolboxItemCache.TryGetValue(itemId, out toolboxItem))
            {
                Store store = this.ToolboxStore;
                // Element creation in CreateElementToolPrototype needs an active transaction. It
                // is never committed, so disposing it rolls the temporary elements back, while the
                // prototype already taken from them stays in the cache.
                using (Transaction t = store.TransactionManager.BeginTransaction("CreateToolboxItems"))
                {
                    // A null result is cached as well, so repeated lookups of an unknown Id skip
                    // the store work.
                    toolboxItemCache[itemId] = toolboxItem = this.GetToolboxItem(itemId, store);
                }
            }
            return toolboxItem;
        }

        /// <summary>
        /// Distingushes between different toolbox formats.
        /// </summary>
        /// <param name="itemId">Tool item string Id.</param>
        /// <param name="format">One of the registered format names.</param>
        /// <returns>It should be set to the item data that supports the format specified in the format argument. If the toolbox cannot provide the specific format, null should be returned.</returns>
        public virtual object GetToolboxItemData(string itemId, DataFormats.Format format) 
        {
            ModelingToolboxItem toolboxItem = null;
            ResourceManager rm = WelraVioDomainModel.SingletonResourceManager;
            CultureInfo ci = CultureInfo.CurrentUICulture;
            // A null itemId reaches the dictionary lookup here and raises ArgumentNullException
            // before the null check in the public overload.
            toolboxItem = this.GetToolboxItem(itemId);
            if (toolboxItem != null)
            {
                ToolboxItemContainer container = new ToolboxItemContainer(toolboxItem);
                IDataObject toolboxData = container.ToolboxData;

                // Only formats the container actually offers are returned; any other format is
                // reported as an error rather than null.
                if (toolboxData.GetDataPresent(format.Name))
                {
                    return toolboxData.GetData(format.Name);
                }
                else
                {
                    string message = rm.GetString("UnsupportedToolboxFormat", ci);
                    // The resource string is expected to hold a {0} placeholder that receives the
                    // format name.
                    throw new InvalidOperationException(string.Format(ci, message, format.Name));
                }
            }
            else
            {
                string message = rm.GetString("UnresolvedToolboxItem", ci);
                // Raised when the Id matches none of the four known tool Ids, including an empty
                // Id.
                throw new InvalidOperationException(string.Format(ci, message, itemId));
            }
        }
        #endregion
        #endregion
    }
}

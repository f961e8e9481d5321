/*
 * Builds a four-level tree of group, assembly, namespace and type nodes from named assembly lists,
 * then drives it through bound properties and commands. Editing TypeName filters the type nodes
 * and clears the selection. Picking a type node sets SelectedType, building a closed generic once
 * each parameter has a concrete type, and ArrayCommand turns that selection into an array type. OK
 * or a double click passes SelectedType to the typeSetter callback and closes the window by
 * setting DialogResult to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;

namespace Solvano.TypeBrowser
{
    public class TypeBrowserViewModel : INotifyPropertyChanged
    {
        string typeName;
        /// <summary>
        /// Window whose DialogResult the commands set; setting DialogResult on a window shown with
        /// ShowDialog closes it and ends that call.
        /// </summary>
        private Window dialog;
        /// <summary>
        /// Receives the confirmed type; TypeBrowserDialog passes a lambda that stores it in its own
        /// SelectedType.
        /// </summary>
        Action<Type> typeSetter;
        Type selectedType;
        IEnumerable<AssemblyGroupNode> assemblyGroups;

        public IEnumerable<AssemblyGroupNode> AssemblyGroups
        {
            get { return assemblyGroups; }
            private set { assemblyGroups = value; }
        }

        /// <summary>
        /// Kept so SelectGenericTypeCommand can open a nested dialog over the same assemblies.
        /// </summary>
        IDictionary<string, IEnumerable<Assembly>> toDisplay;

        public TypeBrowserViewModel(Window dialog, Action<Type> typeSetter, IDictionary<string, IEnumerable<Assembly>> toDisplay, Type selectedType)
            : this(dialog, typeSetter, toDisplay)
        {
            // Runs after the chained constructor has built the tree, which SelectType walks.
            SelectType(selectedType);
        }

        public TypeBrowserViewModel(Window dialog, Action<Type> typeSetter, IDictionary<string, IEnumerable<Assembly>> toDisplay)
        {
            this.toDisplay = toDisplay;
            this.dialog = dialog;
            this.typeSetter = typeSetter;
            // Built once here; exceptions from GetExportedTypes are not caught and leave the
            // constructor.
            AssemblyGroups = BuildUpToDisplay(toDisplay);
        }

        public String TypeName
        {
            get { return typeName; }
            set
            {
                typeName = value;
                On_PropertyChanged("TypeName");
                // Any edit clears the selection, so OK stays disabled until a node is chosen
                // again; ArrayCommand and WriteName set the field directly to avoid this reset.
                SelectedType = null;
                Search(typeName);
            }
        }

        public Type SelectedType
        {
            get { return selectedType; }
            set
            {
                selectedType = value;
                On_PropertyChanged("SelectedType");
            }
        }

        public RelayCommand TreeViewDoubleClickedCommand
        {
            get
            {
                // Each read builds a new RelayCommand; the argument must be MouseButtonEventArgs
                // whose Source is the TreeView.
                return new RelayCommand((obj) =>
                {
                    TreeView view = (obj as MouseButtonEventArgs).Source as TreeView;
                    switch (view.SelectedItem)
                    {
                        // Only type nodes confirm; an open generic with unchosen parameters leaves
                        // SelectedType null, so the double click does nothing.
                        case TypeNode item:
                            if (SelectedType != null)
                            {
                                typeSetter(SelectedType);
                                dialog.DialogResult = true;
                            }
                            break;
                    }
                }
                );
            }
        }

        /// <summary>
        /// Rank used by ArrayCommand; setting it raises no change notification.
        /// </summary>
        int arrayDimensions;

        public int ArrayDimensions
        {
            get { return arrayDimensions; }
            set { arrayDimensions = value; }
        }

        public RelayCommand ArrayCommand
        {
            get
            {
                return new RelayCommand((obj) =>
                {
                    // MakeArrayType with a rank always yields a multidimensional array type, even
                    // for rank 1 ("Int32[*]"), so one dimension takes the plain "Int32[]".
                    SelectedType = ArrayDimensions == 1 ? SelectedType.MakeArrayType() : SelectedType.MakeArrayType(ArrayDimensions);
                    // Writes the backing field and raises TypeName itself, because the TypeName
                    // setter would set SelectedType back to null; Search then filters by the array
                    // type's full name.
                    typeName = SelectedType.FullName;
                    On_PropertyChanged("TypeName");
                    Search(typeName);
                }, (obj) =>
                {
                    // Enabled only with a selection and a rank of at least one. Example: String
                    // with rank 3 becomes String[,,].
                    return SelectedType != null
                    && ArrayDimensions > 0;
                }
                );
            }
        }

        public RelayCommand TreeViewSelectionChangedCommand
        {
            get
            {
                return new RelayCommand((obj) =>
               {
                   // Choosing a group, assembly or namespace makes the as-cast yield null, which
                   // clears both SelectedType and the shown name.
                   TypeNode typeNode = (obj as RoutedPropertyChangedEventArgs<object>).NewValue as TypeNode;
                   SelectItem(typeNode);
                   // WriteName bypasses the TypeName setter, so selecting a node does not
                   // re-filter the tree.
                   WriteName(typeNode);
               }
                );
            }
        }

        public RelayCommand CancelCommand
        {
            get
            {
                return new RelayCommand((obj) =>
                {
                    // Closes without calling typeSetter.
                    dialog.DialogResult = false;
                }
                );
            }
        }

        public RelayCommand OKCommand
        {
            get
            {
                return new RelayCommand((obj) =>
                {
                    typeSetter(SelectedType);
                    dialog.DialogResult = true;
                }, (obj) =>
                {
                    // OK stays disabled until a concrete type is selected.
                    return SelectedType != null;
                }
                );
            }
        }

        public RelayCommand SelectGenericTypeCommand
        {
            get
            {
                return new RelayCommand((obj) =>
                {
                    GenericTypeWrapper genType = obj as GenericTypeWrapper;
                    // Nested browser over the same assemblies, opened without preselection; its
                    // SelectedType holds the pick.
                    TypeBrowserDialog dialog = new TypeBrowserDialog(toDisplay);
                    bool? result = dialog.ShowDialog();
                    if (result.GetValueOrDefault())
                    {
                        // The placeholder is replaced only on OK; the setter's notification
                        // refreshes the bound argument.
                        genType.GenericType = dialog.SelectedType;
                    }
                    // Runs whether or not a type was picked, so the owning node's closed type is
                    // rebuilt once every argument is concrete. Example: List`1 with T set to Int32
                    // gives List<Int32>.
                    SelectItem(genType.Parent);
                    WriteName(genType.Parent);
                }
                );
            }
        }

        #region Methods

        void On_PropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// A null or empty query shows every type. Otherwise the method keeps types whose FullName
        /// contains the query, ignoring case; for example, "list" keeps
        /// System.Collections.Generic.List`1. Each Visibility assignment makes the parent re-derive
        /// its own, so namespaces, assemblies and groups that have no visible types collapse.
        /// </summary>
        void Search(string query)
        {
            List<TypeNode> filtered = new List<TypeNode>();

            foreach (var assemblyGroupNode in AssemblyGroups)
            {
                foreach (AssemblyNode assemblyNode in assemblyGroupNode.Children)
                {
                    foreach (TreeNode namespaceNode in assemblyNode.Children)
                    {
                        // OfType skips non-type children; the casts above rely on the layout that
                        // BuildUpToDisplay creates.
                        foreach (TypeNode typenode in namespaceNode.Children.OfType<TypeNode>())
                        {
                            if (string.IsNullOrEmpty(query))
                            {
                                typenode.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                if (typenode.Type.FullName.ToLower().Contains(query.ToLower()))
                                {
                                    typenode.Visibility = Visibility.Visible;
                                    filtered.Add(typenode);
                                }
                                else
                                {
                                    typenode.Visibility = Visibility.Collapsed;
                                }
                            }
                        }
                    }
                }
            }

            // Expanding a match expands its namespace and each ancestor through the TreeNode
            // setter, so small result sets open on their own. With 25 or more matches the tree is
            // left unexpanded. An empty query adds nothing here.
            if (filtered.Count < 25)
            {
                foreach (TypeNode typeNode in filtered)
                {
                    typeNode.IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// Selects the first node in tree order whose Type equals searchType and stops; setting
        /// IsSelected expands its ancestors. Nodes hold exported type definitions, so a closed
        /// generic or array type matches none and nothing is selected.
        /// </summary>
        void SelectType(Type searchType)
        {
            foreach (var assemblyGroupNode in AssemblyGroups)
            {
                foreach (TreeNode assemblyNode in assemblyGroupNode.Children)
                {
                    foreach (TreeNode namespaceNode in assemblyNode.Children)
                    {
                        foreach (TypeNode typenode in namespaceNode.Children.OfType<TypeNode>())
                        {
                            if (typenode.Type == searchType)
                            {
                                typenode.IsSelected = true;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The result is null for no node and the node's own Type for a non-generic type. For a
        /// generic type it is null while any argument is still a generic parameter and the closed
        /// type once all arguments are concrete.
        /// </summary>
        void SelectItem(TypeNode typeNode)
        {
                if (typeNode == null)
                {
                    SelectedType = null;
                }
                else if (typeNode.GenericArguments.Count > 0)
                {
                    // Example: Dictionary`2 with TKey set to String but TValue still unchosen
                    // yields null.
                    if(typeNode.GenericArguments.Any(el => el.GenericType.IsGenericParameter))
                    {
                        SelectedType = null;
                    }
                    else 
                    {
                        try
                        {
                            SelectedType = typeNode.Type.MakeGenericType(typeNode.GenericArguments.Select(el => el.GenericType).ToArray());
                        }
                        catch
                        {
                            // MakeGenericType throws when an argument breaks a constraint;
                            // nothing is selected then.
                            SelectedType = null;
                            MessageBox.Show("One or more selected types do not match the conditions for the selected generic type argument");
                        }
                    }
                }
                else
                {
                    SelectedType = typeNode.Type;
                }
        }

        /// <summary>
        /// Shows the node's definition name, for example System.Collections.Generic.List`1 even
        /// when SelectedType is List&lt;Int32&gt;. Raising TypeName without its setter keeps both
        /// the selection and the current filter.
        /// </summary>
        void WriteName(TypeNode node)
        {
            typeName = node != null ? node.Type.FullName : null;
            On_PropertyChanged("TypeName");
        }

        /// <summary>
        /// Each dictionary entry becomes a group node named by its key, in enumeration order. Each
        /// assembly becomes a node under its simple name, and only exported types are listed.
        /// </summary>
        IEnumerable<AssemblyGroupNode> BuildUpToDisplay(IDictionary<string, IEnumerable<Assembly>> toDisplay)
        {

            List<AssemblyGroupNode> result = new List<AssemblyGroupNode>();

            foreach (var group in toDisplay)
            {
                AssemblyGroupNode assemblyGroupNode = new AssemblyGroupNode(null)
                {
                    Name = group.Key,
                    Children = new ObservableCollection<TreeNode>(),
                };

                foreach (Assembly assembly in group.Value)
                {
                    AssemblyNode assemblyNode = new AssemblyNode(assemblyGroupNode)
                    {
                        Name = assembly.GetName().Name,
                        Children = new ObservableCollection<TreeNode>(),
                        Assembly = assembly
                    };

                    foreach (Type type in assembly.GetExportedTypes())
                    {
                        // Namespace nodes are created on first use after a linear search, so they
                        // appear in the order their first type is met.
                        NamespaceNode namespaceNode = assemblyNode.Children.OfType<NamespaceNode>().FirstOrDefault(el => el.Name == type.Namespace);

                        if (namespaceNode == null)
                        {
                            namespaceNode = new NamespaceNode(assemblyNode)
                            {
                                Name = type.Namespace,
                                Children = new ObservableCollection<TreeNode>(),
                            };
                            assemblyNode.Children.Add(namespaceNode);
                        }

                        // Children stays unset, since type nodes are leaves.
                        TypeNode typeNode = new TypeNode(namespaceNode)
                        {
                            Name = type.Name,
                            GenericArguments = new ObservableCollection<GenericTypeWrapper>(),
                            Type = type
                        };
                        // Each parameter of a generic definition becomes a wrapper whose
                        // GenericType is the parameter itself, which SelectItem treats as not yet
                        // chosen; a non-generic type gets an empty list.
                        foreach (Type argument in type.GetGenericArguments())
                        {
                            typeNode.GenericArguments.Add(new GenericTypeWrapper(typeNode) { GenericType = argument, Name = argument.Name });
                        }
                        namespaceNode.Children.Add(typeNode);
                    }
                    assemblyGroupNode.Children.Add(assemblyNode);
                }

                result.Add(assemblyGroupNode);
            }

            return result;

        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}

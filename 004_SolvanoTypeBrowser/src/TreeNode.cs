/*
 * Base tree node that gives selection, expansion and visibility state change notification for
 * binding. Changes travel upward through the parent link. Selecting or expanding a node expands
 * its parent, and that parent's own setter expands the next node up. Every visibility assignment
 * makes the parent re-derive its visibility from its children. Whoever builds the tree assigns
 * Children.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Solvano.TypeBrowser
{
    public class TreeNode :INotifyPropertyChanged
    {
        bool isSelected;
        bool isExpanded;
        Visibility visibility;
        TreeNode parent;

        public ObservableCollection<TreeNode>  Children { get; set; }

        public TreeNode(TreeNode parent)
        {
            this.parent = parent;
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                On_PropertyChanged("IsSelected");

                // IsSelected is raised even when unchanged, and expanding the parent, which
                // cascades through each collapsed ancestor, makes the selected node reachable.
                if (parent != null && !parent.IsExpanded)
                {
                    parent.IsExpanded = true;
                }
            }
        }

        public Visibility Visibility
        {
            get { return visibility; }
            set
            {
                Visibility oldValue = visibility;
                visibility = value;

                // Notification fires only on a real change, but the parent is re-evaluated on
                // every assignment, so each filter pass refreshes all ancestors.
                if (oldValue != visibility)
                {
                    On_PropertyChanged("Visibility");
                }

                if (parent != null)
                {
                    parent.CheckChildrenVisibility();
                }
            }
        }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                bool oldValue = isExpanded;
                isExpanded = value;

                if (oldValue != isExpanded)
                {
                    On_PropertyChanged("IsExpanded");
                }

                // The recursion ends at a node with no parent or one that is already expanded.
                if (parent != null && !parent.IsExpanded)
                {
                    parent.IsExpanded = true;
                }
            }
        }

        protected void On_PropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// A node with children collapses only when every child is Collapsed; with no children it
        /// becomes Visible. Example: a namespace whose three types are all Collapsed turns
        /// Collapsed, and its assembly then re-checks its own namespaces. Children must be non-null
        /// here.
        /// </summary>
        public void CheckChildrenVisibility()
        {
            if(Children.Count > 0 && Children.All(el => el.Visibility == Visibility.Collapsed))
            {
                Visibility = Visibility.Collapsed;
            }
            else
            {
                Visibility = Visibility.Visible;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

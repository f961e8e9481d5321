/*
 * Leaf tree node for one exported type, holding its Type, display name, one wrapper per generic
 * parameter and its namespace parent.
 */
using System;
using System.Collections.ObjectModel;

namespace Solvano.TypeBrowser
{
    public class TypeNode : TreeNode
    {
        public ObservableCollection<GenericTypeWrapper> GenericArguments { get; set; }

        public Type Type { get; set; }

        public string Name { get; set; }

        public TypeNode(NamespaceNode parent) : base(parent)
        {
            Parent = parent;
        }

        public NamespaceNode Parent { get; private set; }
    }
}

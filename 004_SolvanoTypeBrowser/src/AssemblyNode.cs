/*
 * Tree node for one assembly, holding the Assembly, its simple name and a typed reference to its
 * group node.
 */
using System.Reflection;

namespace Solvano.TypeBrowser
{
    public class AssemblyNode : TreeNode
    {
        public Assembly Assembly { get; set; }

        public string Name { get; set; }

        public AssemblyNode(AssemblyGroupNode parent) : base(parent)
        {
            Parent = parent;
        }

        public AssemblyGroupNode Parent { get; private set; }
    }
}

/*
 * Tree node that groups an assembly's types by namespace; Name is null for types in the global
 * namespace.
 */
namespace Solvano.TypeBrowser
{
    public class NamespaceNode : TreeNode
    {
        public string Name { get; set; }

        public NamespaceNode(AssemblyNode parent) : base(parent)
        {
            Parent = parent;
        }

        public AssemblyNode Parent { get; private set; }
    }
}

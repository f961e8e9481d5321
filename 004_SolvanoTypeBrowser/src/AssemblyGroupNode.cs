/*
 * Root tree node that carries the display name of one assembly group.
 */
namespace Solvano.TypeBrowser
{
    public class AssemblyGroupNode : TreeNode
    {
        public AssemblyGroupNode(TreeNode parent) : base(parent)
        {
        }

        public string Name { get; set; }
    }
}

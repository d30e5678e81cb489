/*
 * Contract for a rule that links a source node to a target node.
 */
using garmeTro.Core.Entities.Sop.Nodes;

namespace App2
{
    public interface INodeRule : ITypeProvider
    {
        void Link(Node source, Node target);
    }
}

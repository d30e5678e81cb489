/*
 * Contract for a node placed in a hierarchy, giving its root, path, depth and underlying Node.
 */
using System.Collections.Generic;
using garmeTro.Core.Entities.Sop.Nodes;

namespace garmeTro.Designer.Core.Interfaces
{
    public interface IHierarchicalNode
    {
        IHierarchicalNode Root { get; }
        List<IHierarchicalNode> Path { get; }
        int Depth { get; }
        Node Node { get; }
    }
}

/*
 * Contract for building a mind-map node view model from a node and string hints.
 */
using System.Collections.Generic;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.ViewModels.MindMap;

namespace garmeTro.Designer.Core.Interfaces
{
    public interface INodeViewModelFactory
    {
        NodeViewModel CreateInstance(Node node, IDictionary<string, string> hints);
    }
}

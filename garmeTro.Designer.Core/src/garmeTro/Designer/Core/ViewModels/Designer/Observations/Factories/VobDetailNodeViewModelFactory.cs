/*
 * Wraps a domain node in its view model for the mind map by casting it to VobDetail and
 * constructing a VobDetailNodeViewModel around it; a node of any other type makes the cast throw
 * InvalidCastException.
 */
using System.Collections.Generic;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.ViewModels.MindMap;
using garmeTro.Designer.Core.ViewModels.Observations.NodeViewModels;

namespace garmeTro.Designer.Core.ViewModels.Designer.Observations.Factories
{
    public class VobDetailNodeViewModelFactory : INodeViewModelFactory
    {
        public NodeViewModel CreateInstance(Node node, IDictionary<string, string> hints)
        {
            return new VobDetailNodeViewModel((VobDetail)node);
        }
    }
}

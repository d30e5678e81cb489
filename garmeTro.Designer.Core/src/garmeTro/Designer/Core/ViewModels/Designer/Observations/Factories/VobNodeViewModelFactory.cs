/*
 * Builds the mind-map view model for a Vob node: the incoming Node is cast to Vob and passed to a
 * new VobNodeViewModel, so a node of any other type throws InvalidCastException at the cast.
 */
using System.Collections.Generic;
using garmeTro.Core.Entities.Sop;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.ViewModels.Designer.Observations.NodeViewModels;
using garmeTro.Designer.Core.ViewModels.MindMap;

namespace garmeTro.Designer.Core.ViewModels.Designer.Observations.Factories
{
    public class VobNodeViewModelFactory : INodeViewModelFactory
    {
        public NodeViewModel CreateInstance(garmeTro.Core.Entities.Sop.Nodes.Node node, IDictionary<string, string> hints)
        {
            return new VobNodeViewModel((Vob)node);
        }
    }
}

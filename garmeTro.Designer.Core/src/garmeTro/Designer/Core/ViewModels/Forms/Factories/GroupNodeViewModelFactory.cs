using System.Collections.Generic;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;
using garmeTro.Designer.Core.ViewModels.MindMap;

namespace garmeTro.Designer.Core.ViewModels.Forms.Factories
{
    /// <summary>
    /// Maps nodes to their node view models; this type declares no members of its own beyond what
    /// the interface requires.
    /// </summary>
    public class GroupNodeViewModelFactory : INodeViewModelFactory
    {
        /// <summary>
        /// The node must be a Group; the hints are ignored.
        /// </summary>
        public NodeViewModel CreateInstance(Node node, IDictionary<string, string> hints)
        {
            return new GroupNodeViewModel((Group)node);
        }
    }
}

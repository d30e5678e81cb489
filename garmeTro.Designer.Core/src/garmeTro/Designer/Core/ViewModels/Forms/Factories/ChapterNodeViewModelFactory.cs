using System.Collections.Generic;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;
using garmeTro.Designer.Core.ViewModels.MindMap;

namespace garmeTro.Designer.Core.ViewModels.Forms.Factories
{
    /// <summary>
    /// Factory to instantiate node view models from nodes.
    /// See also <see cref="ChapterNodeViewModel"/>.
    /// </summary>
    public class ChapterNodeViewModelFactory : INodeViewModelFactory
    {
        /// <summary>
        /// The node must be a Chapter; the hints are ignored.
        /// </summary>
        public NodeViewModel CreateInstance(Node node, IDictionary<string, string> hints)
        {
            return new ChapterNodeViewModel((Chapter)node);
        }
    }
}

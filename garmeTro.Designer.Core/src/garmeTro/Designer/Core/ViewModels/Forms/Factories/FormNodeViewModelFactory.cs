using System.Collections.Generic;

using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;
using garmeTro.Designer.Core.ViewModels.MindMap;

namespace garmeTro.Designer.Core.ViewModels.Forms.Factories
{
    /// <summary>
    /// Factory to instantiate node view models from nodes.
    /// See also <see cref="FormNodeViewModel"/>.
    /// </summary>
    public class FormNodeViewModelFactory : INodeViewModelFactory
    {
        /// <summary>
        /// The node must be a Form; any other node type makes the cast throw InvalidCastException.
        /// The hints are ignored.
        /// </summary>
        public NodeViewModel CreateInstance(Node node, IDictionary<string, string> hints)
        {
            // Each call builds a new view model, so two calls for the same form give two distinct
            // instances.
            return new FormNodeViewModel((Form)node);
        }
    }
}

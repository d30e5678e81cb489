using System;
using System.Collections.Generic;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.ViewModels.MindMap;

namespace App2
{
    public interface FactoryRegistryBase
    {
        INodeViewModel CreateNode(Node node);
        /// <summary>
        /// The hints overload passes extra string settings, matching the hints argument of
        /// INodeViewModelFactory.CreateInstance.
        /// </summary>
        INodeViewModel CreateNode(Node node, IDictionary<string, string> hints);
        void RegisterFactory(Type nodeType, INodeViewModelFactory factory);
        void ClearFactories();
    }
}

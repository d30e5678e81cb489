using System;
using System.Collections.Generic;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.ViewModels.MindMap;

namespace App2
{
    public interface FactoryRegistryBase
    {
        INodeViewModel CreateNodeViewModel(Node node);
        /// <summary>
        /// The parameters overload passes extra string settings, matching the hints argument of
        /// INodeViewModelFactory.CreateInstance.
        /// </summary>
        INodeViewModel CreateNodeViewModel(Node node, IDictionary<string, string> parameters);
        void Register(Type type, INodeViewModelFactory factory);
        void Clear();
    }
}

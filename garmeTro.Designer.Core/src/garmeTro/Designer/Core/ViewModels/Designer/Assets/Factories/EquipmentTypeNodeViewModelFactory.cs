/*
 * Creates the mind-map view model for an equipment type node; the hints dictionary is not used.
 */
namespace garmeTro.Designer.Core.ViewModels.Designer.Assets.Factories
{
    using System.Collections.Generic;

    using garmeTro.Core.Entities.Sop.Nodes;
    using garmeTro.Designer.Core.Interfaces;
    using garmeTro.Designer.Core.ViewModels.MindMap;

    public class EquipmentTypeNodeViewModelFactory : INodeViewModelFactory
    {
        public NodeViewModel CreateInstance(Node node, IDictionary<string, string> hints)
        {
            // This is a direct cast, so any node that is not an EquipmentType throws
            // InvalidCastException.
            return new EquipmentTypeNodeViewModel((EquipmentType)node);
        }
    }
}

/*
 * Defines a localized node holding an equipment type identifier, whose setter stores the value
 * without raising a property-changed notification.
 */
using System;
namespace garmeTro.Core.Entities.Sop.Nodes
{
    public class InspectedEquipment : LocalizedNode
    {
        private Guid _equipmentTypeId;

        public InspectedEquipment()
        {
        }

        public Guid EquipmentTypeId
        {
            get
            {
                return _equipmentTypeId;
            }
            set
            {
                _equipmentTypeId = value;
            }
        }
    }
}

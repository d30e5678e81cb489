/*
 * Observable list of InspectedEquipment nodes with no added behavior.
 */
using System.Collections.ObjectModel;
using garmeTro.Core.Entities.Sop.Nodes;

namespace garmeTro.Core.Entities.Sop
{
    public class InspectedEquipmentCollection : ObservableCollection<InspectedEquipment>
    {
    }
}

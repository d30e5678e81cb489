/*
 * Observable list of CategorizedObservation items with no added behavior.
 */
using System.Collections.ObjectModel;
using garmeTro.Core.Entities.Sop.Entities;

namespace garmeTro.Core.Entities.Sop
{
    public class CategorizedObservationCollection : ObservableCollection<CategorizedObservation>
    {
    }
}

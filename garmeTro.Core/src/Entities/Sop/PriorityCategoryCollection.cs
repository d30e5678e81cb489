/*
 * Observable list of PriorityCategory items with no added behavior.
 */
using System.Collections.ObjectModel;

namespace garmeTro.Core.Entities.Sop
{
    public class PriorityCategoryCollection : ObservableCollection<PriorityCategory>
    {
    }
}

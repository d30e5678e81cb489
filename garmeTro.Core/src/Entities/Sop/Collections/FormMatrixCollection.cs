/*
 * Observable list of FormMatrix items with no added behavior.
 */
using System.Collections.ObjectModel;
using garmeTro.Core.Entities.Sop.Entities;

namespace garmeTro.Core.Entities.Sop.Collections
{
    public class FormMatrixCollection : ObservableCollection<FormMatrix>
    {

    }
}

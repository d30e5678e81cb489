/*
 * Observable list of Picture items; the second constructor starts the list with the pictures
 * copied from a given sequence.
 */
using garmeTro.Core.Entities.Sop.Entities;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace garmeTro.Core.Entities.Sop.Collections
{
    public class PictureCollection : ObservableCollection<Picture>
    {
        public PictureCollection()
        {

        }

        public PictureCollection(IEnumerable<Picture> pictures)
            : base(pictures)
        { }
    }
}

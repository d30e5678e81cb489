/*
 * Records which node view models a mind-map operation touches; the sequence is stored as given and
 * is fixed after construction.
 */
using System.Collections.Generic;

namespace garmeTro.Designer.Core.ViewModels.MindMap
{
    public class MindmapOperationContext : IMindmapOperationContext
    {
        public MindmapOperationContext(IEnumerable<INodeViewModel> affectedItems)
        {
            this.AffectedItems = affectedItems;
        }

        public IEnumerable<INodeViewModel> AffectedItems { get; private set; }
    }
}

/*
 * Carries the node view models that one operation touches; the delete and copy checks take it as
 * their argument.
 */
using System.Collections.Generic;

namespace garmeTro.Designer.Core.ViewModels.MindMap
{
    public interface IMindmapOperationContext
    {
        IEnumerable<INodeViewModel> AffectedItems { get; }
    }
}

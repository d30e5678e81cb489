/*
 * Contract for a document view model with undo/redo and selection scopes, a dirty flag and its
 * localized entity.
 */
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Interfaces;

namespace garmeTro.Designer.Core.Interfaces
{
    public interface IDocumentViewModel : IUndoRedoScope, ISelectable, ISelectionScope
    {
        bool IsDirty { get; }

        LocalizedNode Entity { get; }
        bool IsEntity(EntityBase compare);
    }
}

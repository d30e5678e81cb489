/*
 * Scope that exposes the undo/redo service belonging to it.
 */
using App2;

namespace garmeTro.Designer.Core.Interfaces
{
    public interface IUndoRedoScope: IScope
    {
        IUndoRedoService UndoRedoService { get; }
    }
}

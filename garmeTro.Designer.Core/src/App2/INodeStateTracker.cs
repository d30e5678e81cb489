/*
 * Contract for an object that exposes an undo/redo service.
 */
namespace App2
{
    public interface INodeStateTracker
    {
        IUndoRedoService UndoRedoService { get; }
    }
}

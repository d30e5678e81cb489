using System;

namespace App2
{
    /// <summary>
    /// Runs undoable commands and keeps them on an undo stack, so the last one can be undone and
    /// an undone one redone. A new command empties the redo stack.
    /// </summary>
    public interface IUndoRedoService
    {
        /// <summary>
        /// Raised whenever the undo or redo stack changes.
        /// </summary>
        event EventHandler StackUpdated;

        /// <summary>
        /// Raised when the answer of CanUndo changes.
        /// </summary>
        event EventHandler CanUndoChanged;

        void ExecuteCommand(IUndoableCommand command, object parameter);
        void Undo();
        void Redo();
        bool CanUndo();
        bool CanRedo();
    }
}

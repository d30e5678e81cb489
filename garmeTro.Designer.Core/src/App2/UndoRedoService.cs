/*
 * Keeps two stacks of command and parameter pairs. ExecuteCommand runs a command and pushes it on
 * the undo stack. Undo pops the entry, calls the command's Undo with the same parameter and moves
 * the entry to the redo stack. Redo reverses this by executing the command again. Every push
 * raises StackUpdated, then CanUndoChanged.
 */
using System;
using System.Collections.Generic;

namespace App2
{
    /// <summary>
    /// Undo and redo stacks of one scope; each entry keeps the command with the parameter it ran with.
    /// </summary>
    public class UndoRedoService : IUndoRedoService
    {
        private readonly Stack<KeyValuePair<IUndoableCommand, object>> _undoStack = new Stack<KeyValuePair<IUndoableCommand, object>>();
        private readonly Stack<KeyValuePair<IUndoableCommand, object>> _redoStack = new Stack<KeyValuePair<IUndoableCommand, object>>();

        public event EventHandler StackUpdated;
        public event EventHandler CanUndoChanged;

        public void ExecuteCommand(IUndoableCommand command, object parameter)
        {
            // The command runs before the redo stack is cleared and the entry pushed, so a command
            // that throws leaves both stacks as they were.
            command.Execute(parameter);
            _redoStack.Clear();
            Push(_undoStack, command, parameter);
        }

        public void Undo()
        {
            // Pop throws InvalidOperationException on an empty stack; CanUndo tells this
            // beforehand, as CanRedo does for Redo.
            var entry = _undoStack.Pop();
            entry.Key.Undo(entry.Value);
            Push(_redoStack, entry.Key, entry.Value);
        }

        public void Redo()
        {
            var entry = _redoStack.Pop();
            entry.Key.Execute(entry.Value);
            Push(_undoStack, entry.Key, entry.Value);
        }

        public bool CanUndo()
        {
            return _undoStack.Count > 0;
        }

        public bool CanRedo()
        {
            return _redoStack.Count > 0;
        }

        private void Push(Stack<KeyValuePair<IUndoableCommand, object>> stack, IUndoableCommand command, object parameter)
        {
            stack.Push(new KeyValuePair<IUndoableCommand, object>(command, parameter));
            if (StackUpdated != null)
                StackUpdated(this, EventArgs.Empty);
            if (CanUndoChanged != null)
                CanUndoChanged(this, EventArgs.Empty);
        }
    }
}

using Cirrious.MvvmCross.ViewModels;

namespace garmeTro.Designer.Core.Services.Commands
{
    /// <summary>
    /// Undoes the last change of the current undo/redo scope.
    /// </summary>
    public interface IUndoCommand : IMvxCommand
    {
    }

    /// <summary>
    /// Redoes the last undone change of the current undo/redo scope.
    /// </summary>
    public interface IRedoCommand : IMvxCommand
    {
    }
}

/*
 * Contract for a named command that can be checked, executed, undone and refreshed.
 */
namespace App2
{
    public interface IUndoableCommand
    {
        bool CanExecute(object parameter);
        void Execute(object parameter);
        void Undo(object parameter);
        void Refresh();
        string Name { get; set; }
    }
}

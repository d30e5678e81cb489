using garmeTro.Designer.Core.Services.Commands;

namespace App2
{
    /// <summary>
    /// The designer's menu commands, with the undo and redo commands of the current scope.
    /// </summary>
    public class DesignerCommands : WorkbookCommands
    {
        public DesignerCommands(IUndoCommand undoCommand, IRedoCommand redoCommand)
            : base(undoCommand, redoCommand)
        {
        }
    }
}

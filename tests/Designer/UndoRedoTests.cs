/*
 * Checks that undo and redo follow the scope activated last: an edit made in the explorer is
 * undoable there, opening a form document switches scope so that edit cannot be undone, and
 * reactivating the explorer restores both its property editor selection and its undo history.
 */
using System.Linq;
using garmeTro.Designer.Core.Services.Commands;
using garmeTro.Designer.Core.ViewModels;
using garmeTro.Designer.Core.ViewModels.Designer.Forms;
using garmeTro.Designer.Core.ViewModels.Explore;
using Xunit;

namespace garmeTro.Tests.Designer
{
    public class UndoRedoTests : ExplorerTestStart
    {
        [Fact]
        public void UndoRedoAndThePropertyEditorFollowTheScopeThatWasActivated()
        {
            var state = OpenSample();
            var explorer = ShowExplorer();
            var editor = View.Shown.OfType<PropertyEditorViewModel>().Single();
            var workbook = (WorkbookMenuViewModel)explorer.WorkbookItems[0];
            var form = (FormMenuViewModel)Children(explorer, 1).Single();
            var settings = state.CurrentWorkbook.Model.SopSettings;
            var undo = Resolve<IUndoCommand>();
            var redo = Resolve<IRedoCommand>();
            var undoChanges = 0;
            // Counts CanExecuteChanged raises, so the test sees the raise after the first edit and
            // the one when the scope switches to the form document.
            undo.CanExecuteChanged += (s, e) => undoChanges++;
            explorer.SelectedItem = workbook;
            workbook.ServerUrl = "http://server";
            Assert.Equal(1, undoChanges);

            form.EditCommand.Execute();

            Assert.Same(View.Shown.OfType<FormDocumentViewModel>().Single(), state.Scope);
            Assert.Null(editor.Selection);
            Assert.False(undo.CanExecute());
            Assert.Equal(2, undoChanges);
            // Undo with nothing to undo in the form scope must leave the explorer's edit in place.
            undo.Execute();
            Assert.Equal("http://server", settings.ServerUrl);

            explorer.OnActivated();

            Assert.Same(workbook, editor.Selection);
            Assert.True(undo.CanExecute());
            undo.Execute();
            Assert.NotEqual("http://server", settings.ServerUrl);
            Assert.True(redo.CanExecute());
            redo.Execute();
            Assert.Equal("http://server", settings.ServerUrl);
        }
    }
}

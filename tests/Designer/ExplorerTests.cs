/*
 * Drives the designer's explorer against a sample workbook. ExplorerTestStart opens the sample
 * with its form linked to the first referenced equipment type. It then shows the explorer and the
 * property editor through the view presenter, in that order, so the editor exists before anything
 * is selected. Each test reads the explorer's WorkbookItems, where entry 0 is the workbook and the
 * later entries are menu headers. It checks how selection, context operations, edit and delete
 * commands, undo and redo, and workbook switches reach the property editor, the state service and
 * the shown documents. Dialog answers are queued on View before a command runs, and messages are
 * read back from Output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App2;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Entities.Sop.Nodes.PrintOptions;
using garmeTro.Core.Interfaces;
using garmeTro.Designer.Core.Services.Commands;
using garmeTro.Platform.Core.Services;
using garmeTro.Designer.Core.ViewModels;
using garmeTro.Designer.Core.ViewModels.Designer.Forms;
using garmeTro.Designer.Core.ViewModels.Designer.Observations;
using garmeTro.Designer.Core.ViewModels.Explore;
using garmeTro.Designer.Core.ViewModels.MindMap.Source;
using Xunit;

namespace garmeTro.Tests.Designer
{
    /// <summary>Opens a workbook and shows the explorer as the designer does.</summary>
    public abstract class ExplorerTestStart : DesignerTestStart
    {
        /// <summary>The sample workbook with its form linked to the "Pump" equipment type, opened as the designer does.</summary>
        protected IStateService OpenSample()
        {
            // Before the workbook is opened, the first available form's EquipmentTypeId is set to
            // the Id of the first referenced equipment type. Tests that expect "(Pump)" as the
            // form entry's equipment type name depend on this link.
            return OpenSample(setup => setup.AvailableForms[0].EquipmentTypeId = setup.ReferencedEquipmentTypes.Children[0].Id);
        }

        /// <summary>Shows a view model as ShowViewModel does: the view presenter loads it through the locator.</summary>
        protected T Show<T>() where T : IMvxViewModel
        {
            // An empty bundle is passed, so the view model is loaded with no navigation
            // parameters.
            Resolve<IMvxViewPresenter>().Show(new MvxViewModelRequest(typeof(T), new MvxBundle()));
            // Takes the last matching entry, so if a view model of the same type was shown
            // earlier, the most recently shown one is returned.
            return View.Shown.OfType<T>().Last();
        }

        /// <summary>The workbench's start: the explorer, then the property editor.</summary>
        protected ExplorerViewModel ShowExplorer()
        {
            // The explorer is shown before the property editor. Tests later find the editor by
            // type and expect explorer selections to reach it.
            var explorer = Show<ExplorerViewModel>();
            Show<PropertyEditorViewModel>();
            return explorer;
        }

        /// <summary>
        /// Returns the children of the menu header at the given index of WorkbookItems as a list.
        /// In the sample, index 1 holds forms and index 2 holds finding catalogues. The cast throws
        /// if that entry is not a MenuHeaderViewModel, and Cast throws on a header whose Children
        /// is null, such as the asset header.
        /// </summary>
        protected static IList<object> Children(ExplorerViewModel explorer, int header)
        {
            return ((MenuHeaderViewModel)explorer.WorkbookItems[header]).Children.Cast<object>().ToList();
        }
    }

    /// <summary>
    /// Checks the explorer's items, commands and opened documents against the sample workbook,
    /// opened either before or after the explorer is shown.
    /// </summary>
    public class ExplorerTests : ExplorerTestStart
    {
        /// <summary>
        /// The workbook entry wraps the open model and three headers follow it. Selecting an item
        /// puts it into the property editor, and preparing context operations gives per-item
        /// commands.
        /// </summary>
        [Fact]
        public void BrowsingShowsTheWorkbookItsFormsCataloguesAndAssetsAndTheSelectionReachesThePropertyEditor()
        {
            var state = OpenSample();
            var explorer = ShowExplorer();
            var editor = View.Shown.OfType<PropertyEditorViewModel>().Single();

            // Entry 0 is the workbook itself, so Skip(1) leaves exactly the three headers, in the
            // order Checklist, Finding catalogue, Asset.
            var workbook = (WorkbookMenuViewModel)explorer.WorkbookItems[0];
            Assert.Same(state.CurrentWorkbook.Model, workbook.Node);
            var headers = explorer.WorkbookItems.Skip(1).Cast<MenuHeaderViewModel>().ToList();
            Assert.Equal(new[] { "Checklist", "Finding catalogue", "Asset" }, headers.Select(h => h.Title));
            var form = (FormMenuViewModel)Children(explorer, 1).Single();
            Assert.Equal("Pumps", form.Title);
            Assert.Equal("Findings", ((FindingsMenuViewModel)Children(explorer, 2).Single()).Title);
            // The asset header has no children list. Its single context menu item carries the
            // explorer's NewAssetCommand.
            Assert.Null(headers[2].Children);
            Assert.Same(explorer.NewAssetCommand, headers[2].GetContextMenuItems().Single().Command);

            explorer.SelectedItem = form;
            Assert.Same(form, editor.Selection);
            // ContextOperations is filled by PreapreContextOperationsForItem, so it is called
            // before the list is read. A form gets three operations, with Translate last.
            explorer.PreapreContextOperationsForItem(form);
            Assert.Equal(new[] { "Edit", "Delete", "Translate" }, explorer.ContextOperations.Select(o => o.Title));
            // Running the last operation writes its message to Output, where the next assertion
            // finds it.
            explorer.ContextOperations.Last().Command.Execute();
            Assert.Contains("Translate: Iti za translate", Output.ToString());

            // Selecting the workbook replaces the editor's selection, and its property
            // descriptions include ReportServerUrl.
            explorer.SelectedItem = workbook;
            Assert.Same(workbook, editor.Selection);
            Assert.Contains(workbook.GetPropertyDescriptions(), d => d.PropertyPath == "ReportServerUrl");
            // The workbook has a single context operation. Running it reports through Output that
            // no translation service is attached.
            explorer.PreapreContextOperationsForItem(workbook);
            explorer.ContextOperations.Single().Command.Execute();
            Assert.Contains("Localization: No translation service has been attached to the designer.", Output.ToString());
        }

        /// <summary>
        /// The explorer starts empty with both create commands disabled. It follows OpenSample,
        /// AddVob and a workbook replacement as they happen, and empties again after ResetWorkbook.
        /// </summary>
        [Fact]
        public void TheExplorerFollowsTheOpenWorkbookAndItsLists()
        {
            var explorer = ShowExplorer();
            Assert.Empty(explorer.WorkbookItems);
            Assert.False(explorer.NewFormCommand.CanExecute() || explorer.NewVobCommand.CanExecute());

            var state = OpenSample();
            var first = state.CurrentWorkbook.Model;
            Assert.True(explorer.NewFormCommand.CanExecute() && explorer.NewVobCommand.CanExecute());
            state.CurrentWorkbook.AddVob(new Vob { Title = "Leaks" });
            // The sample's only catalogue, "Findings", is followed by the one just added, so the
            // header's children follow AddVob.
            Assert.Equal(new[] { "Findings", "Leaks" }, Children(explorer, 2).Cast<FindingsMenuViewModel>().Select(v => v.Title));

            // After CurrentWorkbook is replaced, a form added to the old model must not appear in
            // the explorer. The explorer therefore follows only the current workbook's lists.
            state.CurrentWorkbook = Resolve<IWorkbookService>().CreateNew();
            Assert.Empty(Children(explorer, 1));
            first.AvailableForms.Add(new Form { Title = "Valves" });
            Assert.Empty(explorer.AvailableForms);

            // ResetWorkbook leaves no workbook open: the item list is empty and forms can no
            // longer be created.
            state.ResetWorkbook();
            Assert.Empty(explorer.WorkbookItems);
            Assert.False(explorer.NewFormCommand.CanExecute());
        }

        /// <summary>
        /// The explorer's EditCommand acts on SelectedItem, and the item's own EditCommand reaches
        /// the same document. CanReuse with the node Id is how a shown document is matched for
        /// reuse.
        /// </summary>
        [Fact]
        public void OpeningAFormOrACatalogueShowsItsDocumentWithItsIdAndOpeningItAgainReusesIt()
        {
            var state = OpenSample();
            var explorer = ShowExplorer();
            var form = (FormMenuViewModel)Children(explorer, 1).Single();
            var vob = (FindingsMenuViewModel)Children(explorer, 2).Single();

            explorer.SelectedItem = form;
            explorer.EditCommand.Execute();
            var formDocument = View.Shown.OfType<FormDocumentViewModel>().Single();
            Assert.True(formDocument.CanReuse(form.Node.Id));
            form.EditCommand.Execute();
            // Opening the form again adds no second FormDocumentViewModel; Single would throw if
            // it had.
            Assert.Same(formDocument, View.Shown.OfType<FormDocumentViewModel>().Single());

            vob.EditCommand.Execute();
            var vobDocument = View.Shown.OfType<VobDocumentViewModel>().Single();
            Assert.True(vobDocument.CanReuse(vob.Node.Id));
            // The catalogue document, opened last, is the state's ActiveDocument.
            Assert.Same(vobDocument, state.ActiveDocument);
        }

        /// <summary>
        /// Makes the mind map source factory throw while a form opens, then restores it and opens
        /// again. The second attempt must produce a working document, so a failed load leaves
        /// nothing stale behind for that form.
        /// </summary>
        [Fact]
        public void AViewModelThatFailedToLoadIsNotKeptByTheLocator()
        {
            OpenSample();
            var explorer = ShowExplorer();
            var form = (FormMenuViewModel)Children(explorer, 1).Single();
            Action failThenOpen = () =>
            {
                // Registering a throwing factory replaces the IMindMapSourceFactory registration.
                // The exception surfaces from EditCommand.
                Cirrious.CrossCore.Mvx.RegisterSingleton<IMindMapSourceFactory>(() => { throw new InvalidOperationException("no source"); });
                Assert.Throws<InvalidOperationException>(() => form.EditCommand.Execute());
                // The working factory is registered again before the retry.
                Cirrious.CrossCore.Mvx.RegisterSingleton<IMindMapSourceFactory>(() => Construct<MindMapSourceFactory>());
                form.EditCommand.Execute();
            };

            failThenOpen();
            // The document is closed between the two rounds, so the second round runs after a
            // document for the same form was shown and closed. At the end exactly one form
            // document is shown, and it matches the form's Id.
            View.Shown.OfType<FormDocumentViewModel>().Single().CloseCommand.Execute();
            failThenOpen();

            Assert.True(View.Shown.OfType<FormDocumentViewModel>().Single().CanReuse(form.Node.Id));
        }

        /// <summary>
        /// Deletion waits for a yes. Deleting a catalogue closes only its own document, and
        /// deleting a form closes the form document.
        /// </summary>
        [Fact]
        public void DeletingAsksFirstAndClosesTheOpenDocumentsOfWhatIsDeleted()
        {
            var state = OpenSample();
            var explorer = ShowExplorer();
            var form = (FormMenuViewModel)Children(explorer, 1).Single();
            var vob = (FindingsMenuViewModel)Children(explorer, 2).Single();
            form.EditCommand.Execute();
            vob.EditCommand.Execute();

            explorer.SelectedItem = vob;
            // No answer is queued, so this first delete is declined and the catalogue stays. Its
            // logged answer is "no".
            explorer.DeleteCommand.Execute();
            Assert.Single(state.CurrentWorkbook.Model.AvailableVobs);
            // The queued yes is consumed by the next confirmation.
            View.YesNoAnswers.Enqueue(true);
            explorer.DeleteCommand.Execute();

            Assert.Contains("Delete finding catalogue: Do you want to delete the selected finding catalogue? -> no", Output.ToString());
            Assert.Empty(state.CurrentWorkbook.Model.AvailableVobs);
            Assert.Empty(explorer.AvailableVobs);
            // Only the catalogue's document is closed; the form document opened earlier is still
            // shown.
            Assert.Empty(View.Shown.OfType<VobDocumentViewModel>());
            Assert.Single(View.Shown.OfType<FormDocumentViewModel>());

            View.YesNoAnswers.Enqueue(true);
            // The form's own DeleteCommand asks with its own text. After a yes, it removes the
            // form from the model and closes its document.
            form.DeleteCommand.Execute();

            Assert.Contains("Delete: Are you sure you want to delete the form? -> yes", Output.ToString());
            Assert.Empty(state.CurrentWorkbook.Model.AvailableForms);
            Assert.Empty(View.Shown.OfType<FormDocumentViewModel>());
        }

        /// <summary>
        /// Six workbook settings are edited through the workbook entry. Undo and redo, resolved as
        /// commands, walk all of them back and forth, and a new edit after an undo clears redo.
        /// </summary>
        [Fact]
        public void WorkbookPropertiesAreUndoneAndRedoneThroughTheUndoAndRedoCommands()
        {
            var state = OpenSample();
            var explorer = ShowExplorer();
            var workbook = (WorkbookMenuViewModel)explorer.WorkbookItems[0];
            var settings = state.CurrentWorkbook.Model.SopSettings;
            var undo = Resolve<IUndoCommand>();
            var redo = Resolve<IRedoCommand>();
            var changed = new List<string>();
            workbook.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // Snapshot of the six settings before any edit. Edits go through the workbook entry,
            // while the assertions read SopSettings directly.
            var before = new object[] { settings.Title, settings.Description, settings.SopVersion, settings.CreationDate, settings.UpdateDate, settings.ServerUrl };
            Assert.False(undo.CanExecute());

            workbook.Title = "Plant";
            workbook.Description = "Weekly round";
            workbook.Version = new Version(2, 1);
            workbook.CreationDate = new DateTime(2020, 1, 2);
            workbook.UpdateDate = new DateTime(2021, 3, 4);
            workbook.ServerUrl = "http://server";
            // Version set as new Version(2, 1) is stored in SopVersion as the string "2.1".
            var after = new object[] { "Plant", "Weekly round", "2.1", new DateTime(2020, 1, 2), new DateTime(2021, 3, 4), "http://server" };
            Func<object[]> current = () => new object[] { settings.Title, settings.Description, settings.SopVersion, settings.CreationDate, settings.UpdateDate, settings.ServerUrl };
            Assert.Equal(after, current());
            // The six names must be a subset of the raised names, so each was raised at least
            // once; other names may appear too.
            Assert.Subset(new HashSet<string>(changed), new HashSet<string> { "Title", "Description", "Version", "CreationDate", "UpdateDate", "ServerUrl" });
            Assert.True(undo.CanExecute());
            Assert.False(redo.CanExecute());

            // Undoing until CanExecute is false restores the snapshot, so every edit was recorded.
            // Redo then becomes available.
            while (undo.CanExecute())
                undo.Execute();
            Assert.Equal(before, current());
            Assert.True(redo.CanExecute());
            while (redo.CanExecute())
                redo.Execute();
            Assert.Equal(after, current());

            // After one undo, a new ServerUrl edit discards the redo history.
            undo.Execute();
            workbook.ServerUrl = "http://other";
            Assert.False(redo.CanExecute());
        }

        /// <summary>
        /// Name, concern type and render type are set through the form entry, read from its node
        /// and undone. The entry's equipment type name follows a rename, and a title edit in the
        /// language library marks the node dirty.
        /// </summary>
        [Fact]
        public void FormEntryPropertiesAreUndoableAndTheEntryNamesItsEquipmentType()
        {
            var state = OpenSample();
            var explorer = ShowExplorer();
            var form = (FormMenuViewModel)Children(explorer, 1).Single();
            var undo = Resolve<IUndoCommand>();
            // The equipment type name is shown in parentheses; here it is the name linked by
            // OpenSample.
            Assert.Equal("(Pump)", form.EquipmentTypeName);

            var before = new object[] { form.Node.Name, form.Node.FormConcernType, form.Node.RenderType };
            form.Name = "Pump1";
            form.FormConcernType = FormConcernTypeEnumeration.Mandatory;
            form.RenderType = ReportRenderOptionEnumerable.Specific;
            Assert.Equal(new object[] { "Pump1", FormConcernTypeEnumeration.Mandatory, ReportRenderOptionEnumerable.Specific },
                new object[] { form.Node.Name, form.Node.FormConcernType, form.Node.RenderType });
            while (undo.CanExecute())
                undo.Execute();
            Assert.Equal(before, new object[] { form.Node.Name, form.Node.FormConcernType, form.Node.RenderType });

            // Renaming the referenced equipment type in the model updates EquipmentTypeName
            // without further calls.
            state.CurrentWorkbook.Model.ReferencedEquipmentTypes.Children[0].Title = "Valve";
            Assert.Equal("(Valve)", form.EquipmentTypeName);

            var titles = new List<string>();
            form.PropertyChanged += (s, e) => titles.Add(e.PropertyName);
            // IsDirty is cleared first. The assertions then prove that setting the Title entry for
            // the form's Id in the current language marks the node dirty and raises Title on the
            // entry.
            form.Node.IsDirty = false;
            form.LanguageLibraryViewModel.CurrentLanguage[form.Node.Id]["Title"].PropertyValue = "Pump check";
            Assert.True(form.Node.IsDirty);
            Assert.Contains("Title", titles);
        }
    }
}

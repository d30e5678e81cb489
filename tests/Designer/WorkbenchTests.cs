/*
 * Exercises the workbench view model and the start path: licence handling at start and on demand,
 * saving and closing the current workbook through the state service, creating a new workbook, and
 * converting a legacy zipped SOP archive into a setup. Each test drives commands against resolved
 * services and asserts on the state service, the test view's record of shown and ended views, the
 * output log and files under the test folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App2;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Interfaces;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.Messages;
using garmeTro.Designer.Core.ViewModels;
using garmeTro.Platform.Core.Services;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace garmeTro.Tests.Designer
{
    public class WorkbenchTests : DesignerTestStart
    {
        [Fact]
        public void WithoutALicenceTheStartAsksForOneThenEndsTheDesigner()
        {
            var emptyLicence = Path.Combine(Folder, "empty.lic");
            File.WriteAllText(emptyLicence, "");
            ImportLicenseDialogViewModel dialog = null;
            var dialogClosed = false;
            // Runs when the start shows the import dialog: it queues an empty licence file for the
            // file picker and imports it, so the import fails and the dialog stays open with
            // errors.
            View.AnswerDialog = d =>
            {
                dialog = (ImportLicenseDialogViewModel)d;
                dialog.Close += (s, e) => dialogClosed = true;
                View.FilesToChoose.Enqueue(emptyLicence);
                dialog.ImportCommand.Execute();
            };

            // With no valid licence imported, the start is expected to end the designer instead of
            // showing the explorer, and the output log records that.
            Resolve<IMvxAppStart>().Start();

            Assert.NotNull(dialog.Errors);
            Assert.False(dialogClosed);
            Assert.True(View.Ended);
            Assert.Empty(View.Shown);
            Assert.Contains("not shown, the designer has ended: ExplorerViewModel", Output.ToString());
            Assert.Null(Resolve<garmeTro.Platform.Core.Services.ISettingsService>().License);
        }

        [Fact]
        public void ChangeLicenceShowsTheImportDialogThatCanBeCancelled()
        {
            var workbench = Construct<WorkbenchViewModel>();
            var closed = false;
            View.AnswerDialog = d =>
            {
                // Subscribing before cancelling lets the test see that cancel raises Close.
                d.Close += (s, e) => closed = true;
                ((ImportLicenseDialogViewModel)d).CancelCommand.Execute();
            };

            workbench.ChangeLicenseCommand.Execute();

            Assert.True(closed);
        }

        [Fact]
        public void SaveWritesTheLoadedWorkbookToItsFile()
        {
            var state = OpenSample();
            var workbench = Construct<WorkbenchViewModel>();
            var exported = new List<SopExportedMessage>();
            // The token is kept alive until GC.KeepAlive at the end, so the subscription lasts the
            // whole test.
            var token = Resolve<IMvxMessenger>().Subscribe<SopExportedMessage>(exported.Add);
            // A freshly opened sample is clean, so save stays disabled until a change marks the
            // state dirty.
            Assert.False(workbench.SaveCommand.CanExecute());

            state.CurrentWorkbook.Model.AvailableForms[0].Title = "Valves";
            Assert.True(state.IsDirty && state.CanSave);
            workbench.SaveCommand.Execute();

            Assert.False(state.IsDirty);
            Assert.Single(exported);
            // Loading the file again proves the title reached the disk and not only the in-memory
            // model; the reloaded copy is closed afterwards.
            var reloaded = Resolve<IWorkbookService>().Load(state.CurrentFilePath);
            Assert.Equal("Valves", reloaded.Model.AvailableForms[0].Title);
            reloaded.Close();
            System.GC.KeepAlive(token);
        }

        [Fact]
        public void CloseEndsTheOpenWorkbook()
        {
            var state = OpenSample();
            var workbench = Construct<WorkbenchViewModel>();
            var temporaryFolder = state.CurrentWorkbook.TemporaryFolderPath;
            Assert.True(workbench.CloseCommand.CanExecute());

            workbench.CloseCommand.Execute();

            Assert.Null(state.CurrentWorkbook);
            // Closing also removes the workbook's temporary folder, and with no workbook both
            // close and save become unavailable.
            Assert.False(Directory.Exists(temporaryFolder));
            Assert.False(workbench.CloseCommand.CanExecute());
            Assert.False(workbench.SaveCommand.CanExecute());
        }

        [Fact]
        public void ANewWorkbookCanBeSavedWhileCleanAndIsNoLongerNewOnceSaved()
        {
            var state = Resolve<IStateService>();

            state.CurrentWorkbook = Resolve<IWorkbookService>().CreateNew();

            // A new workbook can be saved without any change, and it is created with the default
            // equipment type referenced.
            Assert.True(state.IsNewWorkbook && state.CanSave);
            Assert.Contains(state.CurrentWorkbook.Model.ReferencedEquipmentTypes.Children, t => t.Id == garmeTro.Core.Constants.DEFAULT_EQUIPMENT_ID);
            Resolve<IWorkbookService>().Save(state.CurrentWorkbook, Path.Combine(Folder, "new.garmetro"));
            Assert.False(state.IsNewWorkbook);
        }

        [Fact]
        public void ASopFileIsConvertedIntoASetup()
        {
            var sop = Path.Combine(Folder, "legacy.sop");
            // Builds a legacy archive by hand: an XML-serialized setup entry with one form holding
            // a chapter and one catalogue holding a detail, plus a picture entry.
            using (var zip = new ZipOutputStream(File.Create(sop)))
            {
                zip.PutNextEntry(new ZipEntry("SopSetup.xml"));
                var legacy = new SopSetup();
                var form = new Form { Title = "Pumps" };
                form.Children.Add(new garmeTro.Core.Entities.Sop.Nodes.Chapter { Title = "Housing" });
                legacy.AvailableForms.Add(form);
                var vob = new Vob { Title = "Findings" };
                vob.Children.Add(new garmeTro.Core.Entities.Sop.Nodes.VobDetail { Title = "Corrosion" });
                legacy.AvailableVobs.Add(vob);
                new System.Xml.Serialization.XmlSerializer(typeof(SopSetup)).Serialize(zip, legacy);
                zip.PutNextEntry(new ZipEntry("pictures/a.jpg"));
                zip.Write(new byte[] { 1, 2, 3 }, 0, 3);
            }
            string extractedPath;

            var setup = Resolve<ISopToGarmetroConverter>().OpenSop(sop, Folder, out extractedPath);

            var chapter = setup.AvailableForms.Single().Children.Single();
            Assert.Equal("Housing", chapter.Title);
            // The converter is expected to rebuild parent links, so the chapter points back to its
            // form, and to extract the archive's files under the returned path.
            Assert.Same(setup.AvailableForms[0], chapter.GetParent());
            Assert.Equal("Corrosion", setup.AvailableVobs.Single().Children.Single().Title);
            Assert.True(File.Exists(Path.Combine(extractedPath, "pictures", "a.jpg")));
        }
    }
}

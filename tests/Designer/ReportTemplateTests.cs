/*
 * Stores a report template and its mapping file in the open workbook through the workbook entry's
 * ReportTemplateViewModel, and edits the template's format, server URL and recipients. Report
 * builds a zip whose only entry, docProps/custom.xml, may name a mapping file in a
 * TemplateMappingFilename property. The tests show the mapping file is looked up in the same
 * folder as the chosen report. Each test queues a report path on View.FilesToChoose before
 * SetReportTemplateCommand runs.
 */
using System.IO;
using System.Linq;
using System.Text;
using garmeTro.Core.Entities.Sop.Entities;
using garmeTro.Designer.Core.Services.Commands;
using garmeTro.Designer.Core.ViewModels.Explore;
using garmeTro.Designer.Core.ViewModels.Properties;
using garmeTro.Platform.Core.Services;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace garmeTro.Tests.Designer
{
    /// <summary>
    /// Setting, storing, rejecting, deleting and editing the workbook's report template.
    /// </summary>
    public class ReportTemplateTests : ExplorerTestStart
    {
        /// <summary>A report file whose custom document properties name its mapping file (none when null).</summary>
        private string Report(string name, string mappingFileName)
        {
            var report = Path.Combine(Folder, name);
            using (var zip = new ZipOutputStream(File.Create(report)))
            {
                zip.PutNextEntry(new ZipEntry("docProps/custom.xml"));
                // A null name leaves the Properties element empty, which gives a report that names
                // no mapping file.
                var property = mappingFileName == null ? "" :
                    "<property name=\"TemplateMappingFilename\"><vt:lpwstr>" + mappingFileName + "</vt:lpwstr></property>";
                var xml = Encoding.UTF8.GetBytes("<Properties xmlns:vt=\"urn:vt\">" + property + "</Properties>");
                zip.Write(xml, 0, xml.Length);
            }
            return report;
        }

        private ReportTemplateViewModel ShowTemplate()
        {
            // The template belongs to the workbook entry, index 0 of the explorer's items.
            return ((WorkbookMenuViewModel)ShowExplorer().WorkbookItems[0]).ReportTemplate;
        }

        [Fact]
        public void AReportAndItsMappingAreStoredInTheWorkbookAndDeletedFromIt()
        {
            var state = OpenSample();
            var template = ShowTemplate();
            File.WriteAllText(Path.Combine(Folder, "mapping.xml"), "<mapping/>");
            View.FilesToChoose.Enqueue(Report("checks.xlsx", "mapping.xml"));

            template.SetReportTemplateCommand.Execute();

            var entity = state.CurrentWorkbook.Model.SopSettings.ReportTemplate;
            Assert.Equal(new[] { "checks.xlsx", "mapping.xml" }, new[] { template.ReportFileName, template.MappingFileName });
            Assert.True(template.CopyToClipboardCommand.CanExecute());
            var service = Resolve<IWorkbookService>();
            // Saving and loading again proves both files travel with the workbook and are
            // reachable through the reloaded copy's GetFilePath. The reload is closed before the
            // delete.
            service.Save(state.CurrentWorkbook, state.CurrentFilePath);
            var reloaded = service.Load(state.CurrentFilePath);
            Assert.Equal("<mapping/>", File.ReadAllText(reloaded.GetFilePath(reloaded.Model.SopSettings.ReportTemplate.MappingFilePath)));
            Assert.True(File.Exists(reloaded.GetFilePath(reloaded.Model.SopSettings.ReportTemplate.ReportFilePath)));
            reloaded.Close();
            var stored = new[] { state.CurrentWorkbook.GetFilePath(entity.ReportFilePath), state.CurrentWorkbook.GetFilePath(entity.MappingFilePath) };

            template.DeleteReportTemplateCommand.Execute();

            // Delete removes both stored files and clears both paths and the shown file name.
            Assert.False(stored.Any(File.Exists));
            Assert.Null(entity.ReportFilePath);
            Assert.Null(entity.MappingFilePath);
            Assert.Null(template.ReportFileName);
            Assert.False(template.CopyToClipboardCommand.CanExecute());
        }

        [Fact]
        public void AReportWhoseMappingIsNotNamedOrNotFoundLeavesTheTemplateAsItWas()
        {
            var state = OpenSample();
            var template = ShowTemplate();
            File.WriteAllText(Path.Combine(Folder, "mapping.xml"), "<mapping/>");
            View.FilesToChoose.Enqueue(Report("checks.xlsx", "mapping.xml"));
            template.SetReportTemplateCommand.Execute();
            var entity = state.CurrentWorkbook.Model.SopSettings.ReportTemplate;
            var stored = state.CurrentWorkbook.GetFilePath(entity.ReportFilePath);

            // Three more attempts follow: a report naming no mapping, one naming a missing
            // mapping, and a run with no file queued. The first template and its stored file stay
            // as they were.
            View.FilesToChoose.Enqueue(Report("unnamed.xlsx", null));
            template.SetReportTemplateCommand.Execute();
            View.FilesToChoose.Enqueue(Report("lost.xlsx", "lost.xml"));
            template.SetReportTemplateCommand.Execute();
            template.SetReportTemplateCommand.Execute();

            Assert.Contains("Report template: The report names no mapping file.", Output.ToString());
            Assert.Contains("Report template: The mapping file lost.xml named by the report was not found.", Output.ToString());
            Assert.Equal("checks.xlsx", template.ReportFileName);
            Assert.True(File.Exists(stored));
        }

        [Fact]
        public void FormatServerUrlAndRecipientsAreUndoableAndTheUrlIsCompletedToTheExportEndpoint()
        {
            var state = OpenSample();
            var template = ShowTemplate();
            var entity = state.CurrentWorkbook.Model.SopSettings.ReportTemplate;
            var undo = Resolve<IUndoCommand>();
            var storedFormat = entity.ReportFormat;

            template.ReportFormat = template.AvailableReportFormats.Last();
            // Two URL edits are made, the first with spaces, a leading slash and capitals, the
            // second a bare host. The stored value is the host completed with http and the export
            // path.
            template.ReportServerUrl = " /Reports.example.com/ ";
            template.ReportServerUrl = "reports.example.com";
            template.ReportRecipients = "qa@example.com";

            Assert.Equal(ReportTemplateEntity.ReportFormat2, entity.ReportFormat);
            Assert.Equal("http://reports.example.com/ReportServer/api/core/export", entity.ReportServerUrl);
            Assert.Equal("qa@example.com", entity.ReportRecipients);
            // Three undo steps empty the history and restore the stored format and the null URL
            // and recipients.
            for (var i = 0; i < 3; i++)
                undo.Execute();
            Assert.False(undo.CanExecute());
            Assert.Equal(new[] { storedFormat, null, null }, new[] { entity.ReportFormat, entity.ReportServerUrl, entity.ReportRecipients });
        }
    }
}

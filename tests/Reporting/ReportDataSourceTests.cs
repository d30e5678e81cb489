/*
 * Tests the report data sources loaded by the report example's host against a sample workbook
 * saved into a fresh temporary folder per test. ReadBack turns a command string back into a data
 * source through the parser, and Values flattens one column into a bar-separated string of first
 * lines for compact comparison. The tests cover command string parsing, the table of each node
 * type, headline and parent rules, file paths taken from another source's field, and reuse of a
 * workbook already open in the state service.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Cirrious.CrossCore;
using dox42.CustomDataSourceKit.RemoteController;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Entities.Sop.Nodes.PrintOptions;
using garmeTro.Platform.Core.Services;
using garmeTro.Platform.Core.Services.State;
using garmeTro.Reporting.Dox42.DataEngine;
using ReportExample;
using Xunit;

namespace garmeTro.Tests.Reporting
{
    /// <summary>The report engine's part, done by the report example's host, on the example's workbook saved by the workbook service.</summary>
    public class ReportDataSourceTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string _file;

        public ReportDataSourceTests()
        {
            Directory.CreateDirectory(_folder);
            _file = Path.Combine(_folder, "plant.gmt");
            SampleReportWorkbook.Save(_file);
        }

        public void Dispose()
        {
            // Clears the current workbook first, because some tests make a loaded workbook current
            // and it must not carry into the next test.
            Mvx.Resolve<ICoreStateService>().CurrentWorkbook = null;
            Directory.Delete(_folder, true);
        }

        private static DataSource ReadBack(string commandString)
        {
            var parser = new DataSourceParser();
            parser.setCommandString(commandString);
            return (DataSource)parser.createAndInitDataSource();
        }

        private static string Values(DataTable table, string column)
        {
            // Only the trimmed first line of each value is kept, so multi-line values compare by
            // their leading line; DBNull becomes an empty string.
            return string.Join("|", table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column]).Split('\n')[0].Trim()));
        }

        [Fact]
        public void CommandStringIsReadBackIntoTheDataSource()
        {
            var fixedPath = ReadBack(DataSourceParser.buildCommandString("Q", "Question", _file, "True", "Files.Path"));
            var fieldPath = ReadBack(DataSourceParser.buildCommandString("Q", "question", "", "FALSE", "Files.Path"));
            var defaultFlag = ReadBack(DataSourceParser.buildCommandString("Q", "Answer", _file, "", ""));

            // The flag is read regardless of case, an empty flag means a fixed path, and only the
            // path matching the flag is kept, the other being null; the enum type keeps its case
            // as written. A flag of yes is no boolean, so parsing throws FormatException.
            Assert.Equal(new object[] { "Question", true, _file, null }, new object[] { fixedPath.EnumType, fixedPath.UseFixedFilePath, fixedPath.FixedFilePath, fixedPath.DataFieldFilePath });
            Assert.Equal(new object[] { "question", false, null, "Files.Path" }, new object[] { fieldPath.EnumType, fieldPath.UseFixedFilePath, fieldPath.FixedFilePath, fieldPath.DataFieldFilePath });
            Assert.Equal(new object[] { true, _file }, new object[] { defaultFlag.UseFixedFilePath, defaultFlag.FixedFilePath });
            Assert.Throws<FormatException>(() => ReadBack(DataSourceParser.buildCommandString("Q", "Answer", _file, "yes", "")));
        }

        [Theory]
        [InlineData("Checklist", "Title", "Pumps|Handover")]
        [InlineData("SpecificChecklist", "Handover/Sign_off/Signature/Result", "No defects")]
        [InlineData("FindingCatalog", "Title", "Findings")]
        [InlineData("DefinedFindingCatalog", "Title", "Findings|Electrical")]
        [InlineData("Chapter", "Title", "Housing|Motor|Sign-off")]
        [InlineData("Headline", "IsTableParent", "False|True|False")]
        [InlineData("Question", "Title", "Leaking?|Checked on|Temperature|Inspector|Result")]
        [InlineData("Answer", "Value", "Yes|{date}|65|J. Doe|No defects")]
        [InlineData("Asset", "Title", "P-101")]
        [InlineData("Finding", "Comments", "Corrosion → Light|Corrosion → Heavy|Leak")]
        [InlineData("DefinedFinding", "Comments", "Corrosion → Light|Corrosion → Heavy|Leak|Loose cable")]
        [InlineData("Picture", "FindingCatalog_left", "Findings|")]
        [InlineData("AssetType", "Title", "General|Pump|Other")]
        [InlineData("Workbook", "User", "J. Doe")]
        [InlineData("XML", "XML", "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?>")]
        public void EveryNodeTypeGivesItsTable(string tableType, string column, string expected)
        {
            // Each node type loads from the fixed file path under a table name made from the type;
            // the source's column list must equal the table's column names in lower case and in
            // order.
            var dataSource = ReportHost.Load(tableType + "Table", tableType, _file, "true", "");

            // The date answer is compared in the current culture's short date format, so the test
            // works under any locale.
            Assert.Equal(expected.Replace("{date}", new DateTime(2024, 12, 14).ToShortDateString()), Values(dataSource.Table, column));
            Assert.Equal(dataSource.Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName.ToLower()), dataSource.Columns);
        }

        [Fact]
        public void ARepeatableHeadlineIsATableParentButNotARepeatedHeadline()
        {
            var table = ReportHost.Load("Headlines", "Headline", _file, "true", "").Table;

            var readings = table.Rows.Cast<DataRow>().Single(r => Equals(r["Title"], "Readings"));
            // Both flags come from the same row, found by its title.
            Assert.Equal(new object[] { true, false }, new[] { readings["IsTableParent"], readings["IsRepeatedHeadline"] });
        }

        [Fact]
        public void AQuestionWithNeitherHeadlineNorChapterAboveItHasNoParent()
        {
            var open = Mvx.Resolve<IWorkbookService>().Load(_file);
            // The question sits directly under a form with no headline or chapter, and the
            // workbook is made current so the report reads this unsaved change.
            open.Model.SelectedOptionalForms[0].Children.Add(new Observation { Title = "Noise?", FieldType = new FieldTypeTextBox(), PrintOption = PrintOptionEnumerable.Always });
            Mvx.Resolve<ICoreStateService>().CurrentWorkbook = open;

            var table = ReportHost.Load("Open", "Question", _file, "true", "").Table;

            // No parent shows as DBNull in ParentId, not as an empty id.
            Assert.Equal(DBNull.Value, table.Rows.Cast<DataRow>().Single(r => Equals(r["Title"], "Noise?"))["ParentId"]);
        }

        [Fact]
        public void FilePathFromADataFieldRegistersTheDependencyAndUsesTheFieldsValue()
        {
            var files = new DataTable();
            files.Columns.Add("Path");
            files.Columns.Add("Folder");
            files.Rows.Add(_file, _folder);
            // Loads a one-row table into the remote controller under the name Files, so other
            // sources can read Files.Path and Files.Folder.
            dox42RemoteController.Instance.getDataSourceRC("Files").loadData(files);

            var fromField = ReportHost.Load("AssetFromField", "Asset", "", "false", "Files.Path");
            var withField = ReportHost.Load("AssetInFolder", "Asset", "<<Files.Folder>>/plant.gmt", "true", "");

            // Only a path read from a data field registers its source as a dependency; a fixed
            // path with a field placeholder is expanded without adding one.
            Assert.Equal(new[] { "Files" }, fromField.Dependencies);
            Assert.Equal("P-101", Values(fromField.Table, "Title"));
            Assert.Empty(withField.Dependencies);
            Assert.Equal("P-101", Values(withField.Table, "Title"));
        }

        [Fact]
        public void AWorkbookOpenInTheStateServiceUnderTheSamePathIsReused()
        {
            var state = Mvx.Resolve<ICoreStateService>();
            var open = Mvx.Resolve<IWorkbookService>().Load(_file);
            open.Model.SelectedOptionalForms[0].Title = "Pumps (unsaved)";
            state.CurrentWorkbook = open;
            var copy = Path.Combine(_folder, "copy.gmt");
            File.Copy(_file, copy);

            // The current workbook's path reuses it with its unsaved title, while a different path
            // is read from disk and then becomes the state service's current workbook.
            Assert.Equal("Pumps (unsaved)|Handover", Values(ReportHost.Load("Open", "Checklist", _file, "true", "").Table, "Title"));
            Assert.Equal("Pumps|Handover", Values(ReportHost.Load("Copy", "Checklist", copy, "true", "").Table, "Title"));
            Assert.Equal(copy, state.CurrentWorkbook.CurrentFilePath);
        }
    }
}

// Example start of the report data source garmeTro.Reporting.Dox42.DataEngine: does the dox42 report engine's part for a workbook
// file and the table types given on the command line; a missing workbook file is first made with
// the workbook service. With --path-field the path is not fixed in the command string but taken
// from the data field Files.Path of a data source the engine loaded before.
// Usage: ReportExample.exe <workbook file> [--path-field] <table type>...
using System;
using System.Data;
using System.IO;
using System.Linq;
using Cirrious.CrossCore;
using dox42.CustomDataSourceKit.RemoteController;
using garmeTro.Platform.Core.Services.State;

namespace ReportExample
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var pathField = args.Contains("--path-field");
            var tableTypes = args.Skip(1).Where(a => a != "--path-field").ToList();
            if (args.Length < 2 || tableTypes.Count == 0)
            {
                Console.WriteLine("usage: ReportExample.exe <workbook file> [--path-field] <table type>...");
                return 2;
            }
            var file = Path.GetFullPath(args[0]);
            if (!File.Exists(file))
            {
                SampleReportWorkbook.Save(file);
                Console.WriteLine("Made the sample workbook " + file);
            }
            if (pathField)
            {
                var files = new DataTable("Files");
                files.Columns.Add("Path");
                files.Rows.Add(file);
                dox42RemoteController.Instance.getDataSourceRC("Files").loadData(files);
            }

            foreach (var tableType in tableTypes)
            {
                var dataSource = pathField
                    ? ReportHost.Load(tableType, tableType, string.Empty, "false", "Files.Path")
                    : ReportHost.Load(tableType, tableType, file, "true", string.Empty);
                ReportHost.Print(dataSource, Console.Out);
            }
            // Closes the workbook the data sources opened, which removes its temporary folder.
            Mvx.Resolve<ICoreStateService>().CurrentWorkbook = null;
            return 0;
        }
    }
}

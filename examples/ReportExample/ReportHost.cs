// The dox42 report engine's part for garmeTro.Reporting.Dox42.DataEngine's data source: builds the command string, creates the
// parser and its data source, declares the columns and loads the table, then prints it.
using System;
using System.Data;
using System.IO;
using System.Linq;
using dox42.CustomDataSourceKit;
using dox42.CustomDataSourceKit.RemoteController;
using garmeTro.Reporting.Dox42.DataEngine;

namespace ReportExample
{
    public static class ReportHost
    {
        /// <summary>
        /// The steps run in a fixed order: command string, parser, data source, name, columns, then
        /// rows. The result is then looked up by dataSourceName in the dox42 remote controller, so
        /// it is the entry the controller holds under that name.
        /// </summary>
        public static DataSourceRC Load(string dataSourceName, string tableType, string fixedFilePath, string useFixedFilePath, string dataFieldFilePath)
        {
            var commandString = DataSourceParser.buildCommandString(dataSourceName, tableType, fixedFilePath, useFixedFilePath, dataFieldFilePath);
            IParser parser = new DataSourceParser();
            parser.setCommandString(commandString);
            IDataSource dataSource = parser.createAndInitDataSource();
            // The name is set before columns and rows are loaded, and it is the same name the
            // lookup below uses.
            dataSource.Name = dataSourceName;
            dataSource.initColumns();
            dataSource.loadData();
            return dox42RemoteController.Instance.getDataSourceRC(dataSourceName);
        }

        public static void Print(DataSourceRC dataSource, TextWriter output)
        {
            output.WriteLine("== " + dataSource.Name + ": " + dataSource.Table.Rows.Count + " row(s), columns " + string.Join(", ", dataSource.Columns)
                             + (dataSource.Dependencies.Any() ? "; depends on " + string.Join(", ", dataSource.Dependencies) : string.Empty));
            var row = 0;
            foreach (DataRow dataRow in dataSource.Table.Rows)
            {
                // Rows are numbered from 1 because the counter is pre-incremented; each cell shows
                // as column=value.
                output.WriteLine("  [" + ++row + "] " + string.Join("; ", dataSource.Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName + "=" + Shorten(dataRow[c]))));
            }
        }

        private static string Shorten(object value)
        {
            // A null value gives an empty string through Convert.ToString. Carriage returns are
            // dropped and line feeds become a literal backslash-n before the length check, so 100
            // characters give the first 70 followed by "... (100 chars)".
            var text = Convert.ToString(value).Replace("\r", "").Replace("\n", "\\n");
            return text.Length <= 70 ? text : text.Substring(0, 70) + "... (" + text.Length + " chars)";
        }
    }
}

// Stand-in for the dox42 CustomDataSourceKit's remote controller: the engine-wide entry point that
// hands out the controllers for command strings (ParserRC), for each data source (DataSourceRC)
// and for the engine's core (CoreRC).
using System;
using System.Collections.Generic;

namespace dox42.CustomDataSourceKit.RemoteController
{
    public class dox42RemoteController
    {
        public static readonly dox42RemoteController Instance = new dox42RemoteController();

        private readonly Dictionary<string, DataSourceRC> _dataSources = new Dictionary<string, DataSourceRC>(StringComparer.OrdinalIgnoreCase);

        private dox42RemoteController()
        {
        }

        /// <summary>A controller over the given command string; an empty one starts a new command string.</summary>
        public ParserRC getParserRC(string commandString)
        {
            return new ParserRC(commandString);
        }

        /// <summary>The controller of the data source of that name (names ignore case); the same one on every call.</summary>
        public DataSourceRC getDataSourceRC(string dataSourceName)
        {
            DataSourceRC dataSource;
            if (!_dataSources.TryGetValue(dataSourceName ?? string.Empty, out dataSource))
            {
                dataSource = new DataSourceRC(this, dataSourceName ?? string.Empty);
                _dataSources.Add(dataSource.Name, dataSource);
            }
            return dataSource;
        }

        public CoreRC getCoreRC()
        {
            return new CoreRC(this);
        }

        /// <summary>
        /// The value of a data field written "DataSource.Field": the field's value in the current
        /// (first) row of that data source's loaded table.
        /// </summary>
        internal string GetDataFieldValue(string dataField)
        {
            var dot = dataField == null ? -1 : dataField.IndexOf('.');
            if (dot <= 0)
                throw new ArgumentException("A data field is written DataSource.Field: " + dataField);
            DataSourceRC dataSource;
            if (!_dataSources.TryGetValue(dataField.Substring(0, dot), out dataSource) || dataSource.Table == null)
                throw new InvalidOperationException("The data source of " + dataField + " has loaded no data.");
            var column = dataField.Substring(dot + 1);
            if (!dataSource.Table.Columns.Contains(column))
                throw new ArgumentException("The data source of " + dataField + " has no such field.");
            if (dataSource.Table.Rows.Count == 0)
                return string.Empty;
            return Convert.ToString(dataSource.Table.Rows[0][column]);
        }
    }
}

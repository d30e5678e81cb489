// Stand-in for the dox42 CustomDataSourceKit's data source remote control: takes the columns a
// data source declares, the table it loads and the data sources it depends on, and reads data
// fields.
using System.Collections.Generic;
using System.Data;

namespace dox42.CustomDataSourceKit.RemoteController
{
    public class DataSourceRC
    {
        private readonly dox42RemoteController _controller;

        internal DataSourceRC(dox42RemoteController controller, string name)
        {
            _controller = controller;
            Name = name;
            Columns = new List<string>();
            Dependencies = new List<string>();
        }

        public string Name { get; private set; }

        /// <summary>The declared columns, in the order added.</summary>
        public IList<string> Columns { get; private set; }

        /// <summary>The data sources this one must be loaded after.</summary>
        public IList<string> Dependencies { get; private set; }

        /// <summary>The last table loaded.</summary>
        public DataTable Table { get; private set; }

        public void addColumn(string columnName)
        {
            if (!Columns.Contains(columnName))
                Columns.Add(columnName);
        }

        public void loadData(DataTable table)
        {
            Table = table;
        }

        public void registerAsDependendFrom(string dataSourceName)
        {
            if (!Dependencies.Contains(dataSourceName))
                Dependencies.Add(dataSourceName);
        }

        /// <summary>The value of a data field written "DataSource.Field" (see dox42RemoteController).</summary>
        public string getDataFieldValue(string dataField)
        {
            return _controller.GetDataFieldValue(dataField);
        }
    }
}

/*
 * Exposes a workbook file to dox42 as a custom data source whose rows come from a DataTable. Both
 * initColumns and loadData rebuild the table through GetDataTable. GetDataTable turns EnumType
 * into a NodeTypes value, works out the file path, and hands both to an SopParser taken from the
 * IoC container.
 */
using System.Data;
using Cirrious.CrossCore;
using dox42.CustomDataSourceKit;
using dox42.CustomDataSourceKit.RemoteController;

namespace garmeTro.Reporting.Dox42.DataEngine
{
    public class DataSource : IDataSource
    {
        public string Name { get; set; }
        public string EnumType { get; set; }
        public string FixedFilePath { get; set; }
        public string DataFieldFilePath { get; set; }
        public bool UseFixedFilePath { get; set;  } 

        /// <summary>
        /// Builds the whole table only to read its columns; the names are sent to dox42 in lower
        /// case, so "ParentId" is registered as "parentid".
        /// </summary>
        public void initColumns()
        {
            var dataTable = GetDataTable();
            var dataSourceRC = dox42RemoteController.Instance.getDataSourceRC(Name);
            foreach (DataColumn col in dataTable.Columns)
            {
                dataSourceRC.addColumn(col.ColumnName.ToLower());
            }
        }
        public void loadData()
        {
            var dataSourceRC = dox42RemoteController.Instance.getDataSourceRC(Name);
            dataSourceRC.loadData(GetDataTable());
        }

        public DataTable GetDataTable()
        {
            // The match is case-insensitive, so "question" selects NodeTypes.Question; an unknown
            // or null name throws instead of falling back to a default.
            NodeTypes nodeType = (NodeTypes)System.Enum.Parse(typeof(NodeTypes), EnumType, true);
            var filePath = CalcFilePath();
            var parser = Mvx.IocConstruct<SopParser>();
            return parser.GetTable(filePath, nodeType);
        }
      
        private string  CalcFilePath()
        {
            string path;
            // In the fixed case the stored path is taken as written; otherwise it is read from
            // another dox42 data field at run time.
            if (UseFixedFilePath)
                path = FixedFilePath;
            else
            {
                // For a dotted reference such as "Orders.Path", the part before the first dot
                // ("Orders") is registered as a data source this one depends on.
                if (DataFieldFilePath.Contains("."))
                {
                    var dataSourceName = DataFieldFilePath.Substring(0, DataFieldFilePath.IndexOf('.')) ;
                    dox42RemoteController.Instance.getDataSourceRC(Name).registerAsDependendFrom(dataSourceName);
                }

                path = dox42RemoteController.Instance.getDataSourceRC("").getDataFieldValue(DataFieldFilePath);
            }

            // Both branches pass through data-field substitution, so a fixed path may still
            // contain field placeholders.
            return dox42RemoteController.Instance.getCoreRC().replaceDataFieldsInString(path);
        }
    }
}

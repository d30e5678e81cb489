// Stand-in for the dox42 CustomDataSourceKit's plug-in contracts: the parser the report engine
// creates for a data-source command string, and the data source it gets back.
namespace dox42.CustomDataSourceKit
{
    public interface IParser
    {
        /// <summary>The command string that all further calls of this parser work on.</summary>
        void setCommandString(string commandString);

        IDataSource createAndInitDataSource();

        string getConfigDialogClassName();
    }

    public interface IDataSource
    {
        /// <summary>The data source's name in the report; the engine sets it after creating the data source.</summary>
        string Name { get; set; }

        /// <summary>Declares the data source's columns (fields) through its DataSourceRC.</summary>
        void initColumns();

        /// <summary>Hands the data source's table to its DataSourceRC.</summary>
        void loadData();
    }
}

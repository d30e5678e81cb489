/*
 * Acts as the dox42 parser for this data source: it stores the source's settings in a parser
 * command string and rebuilds a DataSource from them. buildCommandString writes the type, file
 * name, fixed-path flag and data-field path. The string passed to setCommandString is the one
 * createAndInitDataSource reads back, so that call must come first.
 */
using Cirrious.CrossCore;
using dox42.CustomDataSourceKit;
using dox42.CustomDataSourceKit.RemoteController;

namespace garmeTro.Reporting.Dox42.DataEngine
{
    public class DataSourceParser : IParser
    {
        public const string DataSourceType = "icldstype";
        public const string FileName = "filename";
        public const string DataFieldFilePath = "datafieldfilepath";
        public const string UseFixedFilePath = "usefixedfilepath";
        private string _commandString = string.Empty;

        public DataSourceParser()
        {
            // Reading Setup.Instance triggers its one-time construction, which registers the IoC
            // services that SopParser and its strategies resolve later.
            Setup setup = Setup.Instance;
        }


        /**
        * builds the basic <parser> command string
        */
        public static string buildCommandString(string name, string dataSourceType, string filename, string useFixedFilePath, string dataFieldFilePath)
        {
            var pRC = dox42RemoteController.Instance.getParserRC("");
            pRC.createCommandStringStart(name, typeof(DataSourceParser));
            pRC.insertElementValue(DataSourceParser.DataSourceType, dataSourceType, false);
            pRC.insertElementValue(DataSourceParser.FileName, filename, true);
            // Lower-casing the flag keeps the stored text in the form "true" or "false" that
            // bool.Parse reads back.
            pRC.insertElementValue(DataSourceParser.UseFixedFilePath, useFixedFilePath.ToLower(), false);
            pRC.insertElementValue(DataSourceParser.DataFieldFilePath, dataFieldFilePath, false);
            pRC.createCommandStringEnd();

            return pRC.CommandString;
        }


        /**
        * sets the <parser> command string of all further dox42 interface calls
        */
        public void setCommandString(string commandString)
        {
            _commandString = commandString;
        }


        /// <summary>
        /// Only one of FixedFilePath and DataFieldFilePath is filled in; the other stays null, and
        /// DataSource reads the one chosen by UseFixedFilePath.
        /// </summary>
        public IDataSource createAndInitDataSource()
        {
            var dataSource = new DataSource();
            var rc = dox42RemoteController.Instance.getParserRC(_commandString);
            dataSource.EnumType = rc.getElementValue(DataSourceType, false);

            //for backward compatibility: if UseFixedFilePath is not defined then 
            //check the filename content if it is filled or empty (logic of old versions)
            dataSource.UseFixedFilePath = true;
            // An empty value keeps the default of true; any text other than "true" or "false"
            // makes bool.Parse throw.
            var stringUseFixedFilePath = rc.getElementValue(UseFixedFilePath, true).ToLower().Trim();
            if (!string.IsNullOrEmpty(stringUseFixedFilePath))
                dataSource.UseFixedFilePath = bool.Parse(stringUseFixedFilePath);

            // The second argument is the inverse of the flag in the fixed branch and equals it in
            // the data-field branch, so both reads pass false.
            if (dataSource.UseFixedFilePath)
                dataSource.FixedFilePath = rc.getElementValue(FileName, !dataSource.UseFixedFilePath);
            else
                dataSource.DataFieldFilePath = rc.getElementValue(DataFieldFilePath, dataSource.UseFixedFilePath);


            return dataSource;
        }

        public string getConfigDialogClassName()
        {
            return "garmeTro.Reporting.Dox42.ConfigDialog.ConfigDataSource";
        }
    }
}

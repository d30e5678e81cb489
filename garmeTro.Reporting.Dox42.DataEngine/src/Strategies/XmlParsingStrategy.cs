using System.Data;
using System.IO;
using garmeTro.Platform.Core.Interfaces;

namespace garmeTro.Reporting.Dox42.DataEngine.Strategies
{
    /// <summary>
    /// Produces a single-row table holding the raw setup file text and the temporary folder path,
    /// so a report can read both from one data source.
    /// </summary>
    public class XmlParsingStrategy : IParsingStrategy
    {
        /// <summary>
        /// Liefert eine Darstellung des Modells als XML-String und als Datentabelle
        /// </summary>
        /// <param name="workbookAccessSetup">Ein komplexes Container-Container Objekt zur Bereitstellung von Informationen, wie z.B. den Arbeitsmappenstream, die Sopdatendatei und das geöffnete TemporaryFolderPath</param>
        public DataTable DoStrategy(IWorkbookAccess workbookAccessSetup)
        {
            // The columns must exist before AddXmlContentToDataTable fills a row, because the row
            // is built from this table's schema.
            var dataTable = CreateDataTable();
            AddXmlContentToDataTable(workbookAccessSetup, dataTable);
            return dataTable;
        }

        /// <summary>
        /// Erstellt die Datentabelle zur Aufnahme der Daten
        /// </summary>
        /// <returns>die erstellte Datentabelle</returns>
        private static DataTable CreateDataTable()
        {
            // The table and its first column share the name TableFields.XML, so a report can
            // address the content by the same key at both levels.
            DataTable modelXmlDataTable = new DataTable(TableFields.XML);

            modelXmlDataTable.Columns.Add(TableFields.XML, typeof(string));
            modelXmlDataTable.Columns.Add(TableFields.TempFolderPath, typeof(string));

            return modelXmlDataTable;
        }

        /// <summary>
        /// Liest die XML-Datei ein und fügt ihren Inhalt der Datentabelle hinzu.
        /// </summary>
        /// <param name="workbookAccessSetup">Ein komplexes Container-Container Objekt zur Bereitstellung von Informationen, wie z.B. den Arbeitsmappenstream, die Sopdatendatei und das geöffnete TemporaryFolderPath</param>
        /// <param name="dataTable">das die Daten aufnehmen soll</param>
        private static void AddXmlContentToDataTable(IWorkbookAccess workbookAccessSetup, DataTable dataTable)
        {
            DataRow selectedFormRow = dataTable.NewRow();

            // The file name is fixed; if the workbook has no such entry, the exception from
            // OpenFile passes to the caller and no row is added.
            using (Stream stream = workbookAccessSetup.OpenFile("SopSetup.xml"))
            {
                // The reader is not disposed separately; the using block closes the underlying
                // stream once the text has been read.
                StreamReader xmlStream = new StreamReader(stream);
                selectedFormRow[TableFields.XML] = xmlStream.ReadToEnd();
            }

            // Picture answers point into this folder, so reports need it next to the setup text to
            // resolve picture paths.
            selectedFormRow[TableFields.TempFolderPath] = workbookAccessSetup.TemporaryFolderPath;

            // Exactly one row is always added, even when the file is empty.
            dataTable.Rows.Add(selectedFormRow);
        }
    }
}

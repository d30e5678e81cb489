using System;

namespace garmeTro.Core
{
    public class Constants
    {
        /// <summary>
        /// Day first, then month and a four-digit year, separated by slashes. Parsing must use the
        /// same pattern.
        /// </summary>
        public const string DATEFORMAT = "dd/MM/yyyy";
        /// <summary>
        /// The export format uses colons between day, month and year and adds a 24-hour time.
        /// </summary>
        public const string DATEFORMAT_EXPORT = "dd:MM:yyyy HH:mm";
        public const string SETUPFILENAME = "SopSetup.xml";

        public static readonly Guid DEFAULT_EQUIPMENT_ID = new Guid("CB66DAA4-3AC3-4F3F-AC76-EF33534EAE59");

        public const string DOX42_REPORTFOLDER = "dox42";

        public const string PictureFolder = @"pictures";

        /// <summary>
        /// Joins finding parts into a single string.
        /// </summary>
        public const string FINDING_SEPARATOR = "/";

        /// <summary>
        /// Group of the option properties in the property grid.
        /// </summary>
        public const string GroupOptions = "Options";

        public static class FileExt
        {
            public const string ExcelReport = ".xlsx";
        }

        /// <summary>
        /// Where a report template and its mapping are kept: the mapping file is named in the
        /// report's custom document properties, and both are stored in the workbook's report folder.
        /// </summary>
        public static class ExportData
        {
            public const string MappingFileName = "docProps/custom.xml";
            public const string EmbeddedFolderPath = DOX42_REPORTFOLDER;
        }

        public static class CustomDocumentProperty
        {
            public const string TemplateMappingFilename = "TemplateMappingFilename";
        }
    }
}

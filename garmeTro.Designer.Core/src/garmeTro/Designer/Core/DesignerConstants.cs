namespace garmeTro.Designer.Core
{
    /// <summary>
    /// Filters use the "Description|pattern" form, with patterns split by ';'. SopFileExtension is
    /// "garmetro" without a dot while DESIGNERFILEEXTENSION is ".garmetro"; use whichever form the consumer
    /// expects.
    /// </summary>
    public static class DesignerConstants
    {
        /// <summary>
        /// The name of the folder for reports
        /// </summary>
        public const string ReportTempFolderName = "Reports";

        /// <summary>
        /// The extension filter for word report templates
        /// </summary>
        public const string ReportTemplateExtensionFilter = "Word Report Template (*.docx)|*.docx";

        /// <summary>
        /// Two separate localization names: one for GUI text, one for SOP content.
        /// </summary>
        public const string GuiLocalization = "GuiLocalization";

        public const string SopLocalization = "SopLocalization";

        public const string CommonExceptionPolicy = "CommonExceptionPolicy";

        public const string UnhandledExceptionPolicy = "UnhandledExceptionPolicy";

        /// <summary>
        ///     Identifies the DataMappingSettings Field/Section/Form to check the Import Data Prefix
        ///     for associated "idp" import data files.
        /// </summary>
        public const string IdpFileExtension = "idp";

        /// <summary>
        ///     Defines the file extension for intelligent check list result files.
        /// </summary>
        public const string IdpFileExtensionFilter = "Intelligent Checklist Results (*.icr)|*.icr";

        /// <summary>
        ///     Identifies the filter extension for Intellegent Profile Packages containing 
        ///     garmeTro and dox42 Mapping files
        /// </summary>
        public const string IppFileExtensionFilter = "DEFINE CONSTANT HERE";

        /// <summary>
        ///     Defines the file extension for intelligent check list workbook files.
        /// </summary>
        public const string SopFileExtension = "garmetro";

        /// <summary>
        ///     Defines the file extension for dox42 Mapping files
        /// </summary>
        public const string Dox42MappingFileExtension = "dm";

        /// <summary>
        ///     Defines the file extension for intelligent check list workbook files.
        /// </summary>
        public const string SopFileExtensionFilter = "Intelligent Checklist Workbook (*.garmetro)|*.garmetro";

        /// <summary>
        ///     Identifies the filter for both Intellegent Check List (*.garmetro) Workbook and Import Results (*.icr) 
        /// </summary>
        public const string SopIdpFileExtensionFilter = "Intelligent Checklist Workbook or Results (*.garmetro, *.icr)|*.garmetro;*.icr";

        /// <summary>
        ///     Defines the file extension for CSV files
        /// </summary>
        public const string CsvFileExtensionFilter = "CSV Files (*.csv)|*.csv";

        /// <summary>
        ///     The default data mapping setting file name when getting a blank
        /// </summary>
        public const string DefaultDataMappingFileName = "default.dm";

        /// <summary>
        ///     Applied to a date securely stamp soptemplate
        /// </summary>
        public const string DateTimeFormat = "yyyy-MM-dd";

        /// <summary>
        /// Used as a folder name; the space is part of the name.
        /// </summary>
        public const string SetupAppFolderName = "garmeTro Designer";

        /// <summary>
        ///     The extension (and description) for JPEG files, considered supporting since also resembling pictures.
        /// </summary>
        public const string JpegFilter = "JPEG files (*.jpg)|*.jpg";

        /// <summary>
        ///     The file extension for garmeTro designer files.
        /// </summary>
        public const string DESIGNERFILEEXTENSION = ".garmetro";

        /// <summary>
        ///     The file extension for license files.
        /// </summary>
        public const string LICENSEFILEEXTENSION = ".lic";

        /// <summary>
        ///     The file filter to the license ui
        /// </summary>
        public const string LICENSEFILEFILTER = "license files (*.lic)|*.lic";

        /// <summary>
        ///     The path where to store application resources.
        /// </summary>
        public const string RootFolderForResources = "Assets/Text";

        /// <summary>
        ///     The name of the general namespace containing the shared id identifier
        /// </summary>
        public const string GeneralNamespace = "Designer";

        /// <summary>
        ///     The name of the folder in the temp folder of the app, wher the mount is performed
        /// </summary>
        public const string Shared = "Shared";

        /// <summary>
        /// Being const, the value is compiled into every assembly that reads it, so changing it
        /// means rebuilding those assemblies too.
        /// </summary>
        public const bool DEBUG_COPY = false;                   // to debug copying in the clipboard

        public const bool DEBUG_COPY_PASTE = false;             // to debug pasting from clipboard to working area

        /// <summary>
        /// Icon paths start with a leading slash, unlike RootFolderForResources, which has none.
        /// </summary>
        public const string ICON_EDIT_PATH = "/Assets/edit.png";

        public const string ICON_DELETE_PATH = "/Assets/delete.png";

        public const string ICON_WORKBOOK_PATH = "/Assets/workbook.png";

        public const string ICON_CHECKLIST_PATH = "/Assets/checklist.png";

        public const string ICON_FINDING_PATH = "/Assets/finding.png";

        public const string ICON_FOLDER_PATH = "/Assets/folder.png";

        public const string ICON_NEW_PATH = "/Assets/new.png";

        public const string ICON_TRANSLATE_PATH = "/Assets/translate.png";

        public const string DESIGKER_PK = "DESIGKER_PK";                    // the public key for designer signature (verification only)

    }
}

/*
 * Holds the column names shared by the parsing strategies and the DataTables they produce.
 * DataSource registers these names with dox42 in lower case. Each entry is a public static field
 * rather than a constant, so a runtime assignment changes the name for every later reader. A few
 * entries hold text that differs from the field name, noted below.
 */
namespace garmeTro.Reporting.Dox42.DataEngine
{
    public static class TableFields
    {
        public static string Id = "Id";

        public static string Description = "Description";

        public static string Title = "Title";

        /// <summary>
        /// The plural field name holds the singular column name "Checklist".
        /// </summary>
        public static string Checklists = "Checklist";

        public static string Chapters = "Chapters";

        public static string Headline = "Headline";

        public static string Question = "Question";

        public static string Answer = "Answer";

        public static string ParentId = "ParentId";

        public static string GroupId = "GroupId";

        public static string Asset = "Asset";

        public static string AssetId = "AssetId";

        public static string FormConcernType = "FormConcernType";

        public static string PrintOption = "PrintOption";

        public static string FindingCatalog = "FindingCatalog";

        public static string Name = "Name";

        public static string Value = "Value";

        public static string IsSelected = "IsSelected";

        public static string Selectable = "Selectable";

        public static string NestingLevel = "NestingLevel";

        public static string Comments = "Comments";

        public static string Finding = "Finding";

        public static string Picture = "Picture";

        public static string FilePath = "FilePath";

        public static string AssetTypeId = "AssetTypeId";

        public static string IsMerged = "IsMerged";

        public static string InspectedAsset = "InspectedAsset";

        public static string AssetType = "AssetType";

        public static string IsTableParent = "IsTableParent";

        public static string Column = "Column";

        public static string RowNumber = "RowNumber";

        public static string IsMandatory = "IsMandatory";

        public static string IsRepeatedHeadline = "IsRepeatedHeadline";

        public static string Indentation = "Indentation";

        public static string Workbook = "Workbook";

        public static string CreationDate = "CreationDate";

        public static string Creator = "Creator";

        public static string WorkbookVersion = "WorkbookVersion";

        public static string UpdateDate = "UpdateDate";

        public static string SpecificChecklist = "SpecificChecklist";

        public static string IsActivity = "IsActivity";

        public static string ActivityObservationId = "ActivityObservationId";

        public static string XML = "XML";

        /// <summary>
        /// The column for the temporary folder path is named "Directory".
        /// </summary>
        public static string TempFolderPath = "Directory";

        public static string FieldType = "FieldType";

        public static string TemplateName = "TemplateName";

        public static string LikelihoodToFail = "LikelihoodToFail";

        public static string PriorityFactor = "PriorityFactor";

        /// <summary>
        /// Rating maps to the column name "RiskFactor".
        /// </summary>
        public static string Rating = "RiskFactor";

        public static string User = "User";

        public static string ClosedDate = "ClosedDate";

        public static string DeviceId = "DeviceId";

        public static string IsClosed = "IsClosed";

        public static string RenderType = "RenderType";
    }
}

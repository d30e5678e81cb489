/*
 * Collects constant strings for the designer's view models: labels, message patterns, a template
 * key and icon paths. Several entries are set from constants of other classes, DesignerConstants
 * paths and AnswerNodeViewModel.TYPEHINT. Because a constant can only be set from other constants,
 * those sources must stay constants too.
 */
namespace garmeTro.Designer.Core.ViewModels
{
    /// <summary>
    /// Display strings and image paths of the explorer and the report template editor.
    /// </summary>
    public static class Resources
    {
        public const string Coordinator = "Explorer";
        /// <summary>
        /// This class mixes labels with image paths: Workbook, New, Forms, FormItem and VobItem
        /// hold icon paths from DesignerConstants, not text to show.
        /// </summary>
        public const string Workbook = DesignerConstants.ICON_WORKBOOK_PATH;
        public const string Create = "Create";
        public const string New = DesignerConstants.ICON_NEW_PATH;
        public const string Form = "Checklist";
        public const string Forms = DesignerConstants.ICON_FOLDER_PATH;
        public const string FormItem = DesignerConstants.ICON_CHECKLIST_PATH;
        public const string Vob = "Finding catalogue";
        public const string VobItem = DesignerConstants.ICON_FINDING_PATH;
        public const string Asset = "Asset";
        public const string Warning_title = "Warning";
        public const string NoWbLoaded = "No workbook is open.";
        /// <summary>
        /// {0} takes the number of checklists allowed; YouCanNotAddNewVobs below takes the number
        /// of finding catalogues in the same way.
        /// </summary>
        public const string YouCanNotAddNewForms = "Your licence allows {0} checklists in a workbook.";
        public const string YouCanNotAddNewVobs = "Your licence allows {0} finding catalogues in a workbook.";
        public const string ConfirmDeleteForm_mbox_title = "Delete checklist";
        public const string ConfirmDeleteForm_mbox_msg = "Do you want to delete the selected checklist?";
        public const string ConfirmDeleteVob_mbox_title = "Delete finding catalogue";
        public const string ConfirmDeleteVob_mbox_msg = "Do you want to delete the selected finding catalogue?";
        public const string ReportTemplateVM_Title = "Report template";
        public const string ReportTemplateVM_ReportTemplate = "Report template";
        public const string ReportTemplateVM_ReportTemplate_Description = "The report template stored in the workbook.";
        public const string ReportTemplateVM_ReportTemplatePath = "Template file";
        public const string ReportTemplateVM_ReportTemplatePath_Description = "The file the report template was taken from.";
        public const string ReportTemplateVM_ReportTemplateFormat = "Report format";
        /// <summary>
        /// {0} is the only placeholder here; ReportFormat1 and ReportFormat2 below are the names of
        /// the two formats.
        /// </summary>
        public const string ReportTemplateVM_ReportTemplateFormat_Description = "The format of the report: {0}.";
        public const string ReportTemplateVM_ReportFormat1 = "Excel";
        public const string ReportTemplateVM_ReportFormat2 = "PowerPoint";
        public const string ReportTemplateVM_ReportServerEndpoint = "Report server URL";
        public const string ReportTemplateVM_ReportServerEndpoint_Description = "The address of the report server.";
        /// <summary>
        /// This message and the next cover the two ways a mapping file can be lacking: the report
        /// names none, or the named file is absent from disk, and {0} takes its name.
        /// </summary>
        public const string ReportTemplateVM_NoMappingFileFoundInsideTheReport = "The report names no mapping file.";
        public const string ReportTemplateVM_NoMappingFileFoundOnDisk = "The mapping file {0} named by the report was not found.";
    }

    /// <summary>
    /// Display strings of the field type editors.
    /// </summary>
    public static class Strings
    {
        public const string FieldTypeChangedText = "Change field type";
        public const string Common_DefaultInitCommandTitle = "Initialize";
        public const string FieldTypeViewModel_PropertyDescriptions_FieldType_DisplayName = "Field type";
        public const string FieldTypeViewModel_PropertyDescriptions_FieldType_Description = "The kind of answer the question expects.";
        /// <summary>
        /// Unlike its neighbours, this is a resource key rather than text to show, so changing it
        /// changes which template is found, not what the user reads.
        /// </summary>
        public const string FieldTypeViewModel_PropertyDescriptions_DataTemplateKey = "FieldTypeTemplate";
        public const string PropertyGroup_Common_Header = "Common";
    }

    /// <summary>
    /// Names of the property groups of the workbook properties.
    /// </summary>
    public static class PropertyGroupNames
    {
        public const string General = "General";
    }

    /// <summary>
    /// Keys of the hints handed to node view model factories.
    /// </summary>
    public static class HintKeys
    {
        /// <summary>
        /// Set from AnswerNodeViewModel.TYPEHINT, so this key always equals that constant and
        /// cannot drift from it.
        /// </summary>
        public const string ViewModelName = Forms.NodeViewModels.AnswerNodeViewModel.TYPEHINT;
    }
}

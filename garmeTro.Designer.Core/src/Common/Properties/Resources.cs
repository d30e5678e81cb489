/*
 * Holds fixed English display strings as constants. C# copies constant values into the code that
 * reads them, so each value must stay a compile-time string.
 */
namespace Common.Properties
{
    /// <summary>
    /// Display strings shared by the node view models.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Has two placeholders for string.Format: {0} takes the node and {1} takes the view model,
        /// in that order.
        /// </summary>
        public const string Exception_NodeViewModel_Modelmismatch = "The node {0} does not fit the view model {1}.";
        /// <summary>
        /// Short text that names an undoable step, unlike the property grid labels and descriptions
        /// below it.
        /// </summary>
        public const string CommandFramework_UndoRedo_Message_SetLikelihoodToFail = "Set answer value";
        public const string ViewModel_PropertyGridService_GroupName_General = "General";
        public const string ViewModel_PropertyGridService_DisplayName_LikelihoodToFail = "Likelihood to fail";
        public const string ViewModel_PropertyGridService_Description_LikelihoodToFail = "How likely the answer means a failure.";
        public const string ViewModel_PropertyGridService_DisplayName_PriorityFactor = "Priority factor";
        public const string ViewModel_PropertyGridService_Description_PriorityFactor = "The priority of the answer.";
        public const string ViewModel_PropertyGridService_Description_Rating = "The rating of the answer.";
        public const string ViewModel_PropertyGridService_DisplayName_HintPicture = "Hint picture";
        public const string ViewModel_PropertyGridService_Description_HintPicture = "A picture that shows what the answer means.";
    }
}

/*
 * Defines the dialog results and a contract for info, error and question boxes.
 */
namespace garmeTro.Designer.Core.Interfaces
{
    public enum MessageBoxResult
    {
        /// <summary>
        /// Ok stands for the yes answer; YesNoCancelDialogViewModel sets it from YesCommand.
        /// </summary>
        Cancel,
        Ok,
        No
    }

    public interface IMessageBoxService
    {
        void ShowInfoBox(string messageBoxText, string caption, params object[] args);

        void ShowErrorBox(string errorMessage);

        /// <summary>
        /// The default result is No unless the caller passes another.
        /// </summary>
        bool ShowYesNoQuestionBox(string messageBoxText, string caption, MessageBoxResult defaultResult = MessageBoxResult.No);

        /// <summary>
        /// Here the default result is Cancel instead.
        /// </summary>
        MessageBoxResult ShowYesNoCancelDialog(string messageBoxText, string caption, MessageBoxResult defaultResult = MessageBoxResult.Cancel);
    }
}

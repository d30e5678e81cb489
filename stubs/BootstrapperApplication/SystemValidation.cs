// Stand-in for the bootstrapper UI host's system-validation contract (Evnonex.Wix.BootstrapperApplication.SystemValidation:
// ISystemValidationItem, its delegates, event args and enums); the host is not rebuilt.
using System;

namespace Evnonex.Wix.BootstrapperApplication.SystemValidation
{
    public interface ISystemValidationItem
    {
        event OnValidationProgressChanged ProgressChanged;
        event OnValidationCompleted Completed;
        event OnHelpActionCompleted HelpActionCompleted;
        event OnHelpActionProgressChanged HelpActionProgressChanged;

        bool ShowHelpActionButton { get; set; }
        bool ShowProgressOnHelpAction { get; set; }
        bool ShowProgressRingOnHelpAction { get; set; }
        string HelpActionExecuteText { get; set; }
        string HelpActionButtonText { get; set; }
        string Text { get; set; }
        bool Deactivated { get; set; }
        string Detail { get; set; }
        int Position { get; set; }
        string ValidationItemNodeName { get; }

        void OnLoad();
        void Execute();
        void Initialize();
        void ExecuteHelpAction();
    }

    public delegate void OnValidationProgressChanged(object sender, ValidationProgressChangedEventArgs e);
    public delegate void OnValidationCompleted(object sender, ValidationCompletedEventArgs e);
    public delegate void OnHelpActionCompleted(object sender, HelpActionCompletedEventArgs e);
    public delegate void OnHelpActionProgressChanged(object sender, HelpActionProgressChangedEventArgs e);

    public enum ValidationState
    {
        Warning,
        Error
    }

    public enum HelpActionResult
    {
        Success,
        Error
    }

    public class ValidationProgressChangedEventArgs : EventArgs
    {
        public ValidationProgressChangedEventArgs(int percent) { Percent = percent; }
        public int Percent { get; private set; }
    }

    public class ValidationCompletedEventArgs : EventArgs
    {
        public ValidationCompletedEventArgs(ValidationState state) { State = state; }
        public ValidationState State { get; private set; }
    }

    public class HelpActionProgressChangedEventArgs : EventArgs
    {
        public HelpActionProgressChangedEventArgs(int percent) { Percent = percent; }
        public int Percent { get; private set; }
    }

    public class HelpActionCompletedEventArgs : EventArgs
    {
        public HelpActionCompletedEventArgs(HelpActionResult result, string errorMessage)
        {
            Result = result;
            ErrorMessage = errorMessage;
        }
        public HelpActionResult Result { get; private set; }
        public string ErrorMessage { get; private set; }
    }
}

/*
 * Dialog view model for a yes/no/cancel question: it holds the message and caption, and each of
 * its three commands stores a result and then raises Close. Result starts as Cancel, so a dialog
 * that closes without any of the commands running reports Cancel. Callers read Result once Close
 * fires; each command sets it before raising the event, so handlers see the final answer.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Interfaces;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.Platform;

namespace garmeTro.Designer.Core.ViewModels
{
    public class YesNoCancelDialogViewModel : MvxViewModel, IDialogViewModel, ITitled
    {
        public YesNoCancelDialogViewModel(string message, string caption)
        {
            Message = message;
            Title = caption;
            Result = MessageBoxResult.Cancel;
        }

        public string Message { get; private set; }

        public string Title { get; set; }

        public event EventHandler Close;

        /// <summary>
        /// Copies the delegate to a local first, so a handler removed between the null check and
        /// the call cannot cause a null reference.
        /// </summary>
        private void OnClosed()
        {
            EventHandler handler = Close;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Private setter: only the constructor and the three commands change the result.
        /// </summary>
        public MessageBoxResult Result { get; private set; }

        private IMvxCommand _cancelCommand;

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "parameter")]
        public IMvxCommand CancelCommand
        {
            get
            {
                // Built on first access and cached, so bindings keep getting the same command
                // instance.
                return _cancelCommand ??
                       (_cancelCommand = new MvxCommand(() =>
                       {
                           Result = MessageBoxResult.Cancel;
                           OnClosed();
                       }));
            }
        }

        private IMvxCommand _noCommand;

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "parameter"),
         SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Called by the framework via reflection")]
        public IMvxCommand NoCommand
        {
            get
            {
                return _noCommand ??
                       (_noCommand = new MvxCommand(() =>
                       {
                           Result = MessageBoxResult.No;
                           OnClosed();
                       }));
            }
        }

        private IMvxCommand _yesCommand;

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "parameter")]
        public IMvxCommand YesCommand
        {
            get
            {
                return _yesCommand ??
                       (_yesCommand = new MvxCommand(() =>
                       {
                           // Yes maps to Ok because MessageBoxResult has no Yes member.
                           Result = MessageBoxResult.Ok;
                           OnClosed();
                       }));
            }
        }
    }
}

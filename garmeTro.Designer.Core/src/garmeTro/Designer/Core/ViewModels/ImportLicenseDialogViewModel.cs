/*
 * Runs the license import dialog. The import command asks for a .lic file, reads its text and
 * tries to activate it, closing the dialog on success and publishing the activation errors
 * otherwise. Whether the dialog can be dismissed without importing is fixed by the canCancel flag
 * given at construction.
 */
using System;
using System.Collections.Generic;
using App2;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Interfaces;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Core.Services;

namespace garmeTro.Designer.Core.ViewModels
{
    public class ImportLicenseDialogViewModel:MvxViewModel, IDialogViewModel
    {
        /// <summary>
        /// This is set once and decides whether CancelCommand can run.
        /// </summary>
        private readonly bool _canCancel;
        private readonly LicenseService _licenseContainer;
        private readonly IFileSystemService _fileSystemService;
        private readonly IFileDialogService _fileDialogService;
        private string _title;
        private IEnumerable<string> _errors;
        private IMvxCommand _import;
        private IMvxCommand _cancel;

        public ImportLicenseDialogViewModel(bool canCancel, LicenseService licenseService, IFileDialogService fileDialogService,IFileSystemService fileSystemService)
        {
            _canCancel = canCancel;
            _licenseContainer = licenseService;
            _fileDialogService = fileDialogService;
            _fileSystemService = fileSystemService;
            // Title holds a resource key rather than display text.
            Title = "TXT_IMPORT_LICENSE";

        }

        public IMvxCommand ImportCommand
        {
            get
            {
                return _import??(_import = new MvxCommand(ExecuteImportCommand));
            }
        }

        /// <summary>
        /// ShowOpenDialog returns a nullable bool; a null or false result does nothing and leaves
        /// the dialog open.
        /// </summary>
        private void ExecuteImportCommand()
        {
            var result = _fileDialogService.ShowOpenDialog("Legacy license|*.lic");
            if (result != null)
            {
                if ((bool)result)
                {
                    // The chosen path is read from the service's FileName after the dialog
                    // returns.
                    var license = _fileSystemService.ReadAllText(_fileDialogService.FileName);
                    IEnumerable<string> errors;
                    // A failed activation keeps the dialog open and shows the errors; only a
                    // successful activation raises Close.
                    if (!_licenseContainer.TryActivate(license, out errors))
                    {
                        Errors = errors;
                        return;
                    }
                    RaiseCloseEvent();
                }
            }
        }

        public IMvxCommand CancelCommand
        {
            get
            {
                // CanExecute returns the constructor flag, which never changes, so the command's
                // enabled state stays fixed.
                return _cancel ?? (_cancel = new MvxCommand(ExecuteCancelCommand,CanExecuteCancelCommand));
            }
        }

        private void ExecuteCancelCommand()
        {
            RaiseCloseEvent();
        }

        private Boolean CanExecuteCancelCommand()
        {
            return _canCancel;
        }
        public IEnumerable<string> Errors
        {
            get
            {
                return _errors;
            }
            set
            {
                // The comparison is by reference, so a new sequence with equal contents still
                // raises the notification.
                if (_errors == value)
                {
                    return;
                }

                _errors = value;

               
                RaisePropertyChanged(() => Errors);
            }
        }

        #region IDialogViewModel implementation

        /// <summary>
        /// Occurs when close.
        /// </summary>
        public event EventHandler Close;
        /// <summary>
        /// Raises the close event.
        /// </summary>
        private void RaiseCloseEvent()
        {
            // This guards against raising Close when nothing is subscribed.
            if (Close != null)
            {
                Close(this, EventArgs.Empty);
            }
        }
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        #endregion
    }
}

namespace App2
{
    using Cirrious.MvvmCross.Plugins.Messenger;
    using garmeTro.Core.Entities.Sop;
    using garmeTro.Designer.Core.Interfaces;
    using garmeTro.Designer.Core.Messages;
    using garmeTro.Platform.Core.Interfaces;

    using garmeTro.Platform.Core.Services.State;
    using garmeTro.Platform.Core.Utility;

    /// <summary>
    /// The designer state service.
    /// </summary>
    public class DesignerStateService : CoreStateService, IStateService, ICoreStateService
    {
        /// <summary>
        /// The _scope.
        /// </summary>
        private IScope _scope;

        /// <summary>
        /// The _is dirty.
        /// </summary>
        private bool _isDirty;

        /// <summary>
        /// The _can save.
        /// </summary>
        private bool _canSave;

        /// <summary>
        /// The _current file path.
        /// </summary>
        private string _currentFilePath;

        /// <summary>
        /// The _selected form.
        /// </summary>
        private IFormMenuViewModel _selectedForm;

        /// <summary>
        /// The _selected mandatory form.
        /// </summary>
        private IFormMenuViewModel _selectedMandatoryForm;

        /// <summary>
        /// The _selected vob.
        /// </summary>
        private IVobMenuViewModel _selectedVob;

        private IDocumentViewModel _activeDocument;

        private garmeTro.Designer.Core.ViewModels.Explore.ExplorerViewModel _explorerViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignerStateService"/> class.
        /// </summary>
        /// <param name="messenger">
        /// The messenger.
        /// </param>
        public DesignerStateService(IMvxMessenger messenger)
            : base(messenger)
        {
        }

        /// <summary>
        /// The on sop changed.
        /// </summary>
        /// <param name="oldSetup">
        /// The old setup.
        /// </param>
        /// <param name="newSetup">
        /// The new setup.
        /// </param>
        protected override void OnSopChanged(IWorkbookAccess oldSetup, IWorkbookAccess newSetup)
        {
            // The base runs first; the handler then moves from the old workbook to the new one, so
            // dirty events from a closed workbook no longer reach this service.
            base.OnSopChanged(oldSetup, newSetup);
            if (oldSetup != null)
            {
                oldSetup.IsDirtyChanged -= this.OnCurrentWorkbookDirtyChanged;
            }

            if (newSetup != null)
            {
                newSetup.IsDirtyChanged += this.OnCurrentWorkbookDirtyChanged;
            }

            // Recomputes the flags for the new workbook. When the new workbook is null this
            // returns early, leaving the previous flags in place.
            this.UpdateIsDirty();
        }

        /// <summary>
        /// The reset workbook.
        /// </summary>
        public void ResetWorkbook()
        {
            // Only a WorkbookAccess has its handler removed here; other workbook kinds keep their
            // subscription.
            var workbookAccess = this.CurrentWorkbook as WorkbookAccess;
            if (workbookAccess != null)
            {
                workbookAccess.IsDirtyChanged -= this.OnCurrentWorkbookDirtyChanged;
            }

            // The flags and path are set by hand and the state message is published here, because
            // UpdateIsDirty does nothing once no workbook is open.
            this.CurrentWorkbook = null;
            this.CanSave = false;
            this.IsDirty = false;
            this.CurrentFilePath = string.Empty;
            this.Messenger.Publish(new WorkbookStateMessage(this));
        }

        #region Implementation of IStateService

        /// <summary>
        /// Gets or sets the scope.
        /// </summary>
        public IScope Scope
        {
            get
            {
                return this._scope;
            }

            set
            {
                // The comparison is by reference; assigning the same scope again publishes no
                // message.
                if (this._scope == value)
                {
                    return;
                }

                var oldScope = this._scope;
                this._scope = value;
                // The field is set before publishing, so a subscriber that reads Scope already
                // sees the new value.
                this.Messenger.Publish(new ScopeChangedMessage(this, oldScope, value));
            }
        }

        /// <summary>
        /// Gets a value indicating whether current workbook is new.
        /// </summary>
        public bool IsNewWorkbook
        {
            get
            {
                if (this.CurrentWorkbook == null)
                {
                    return false;
                }

                // Without an open workbook this is false, so it never makes CanSave true.
                return this.CurrentWorkbook.IsNew;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is dirty.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return this._isDirty;
            }

            private set
            {
                this._isDirty = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether can save.
        /// </summary>
        public bool CanSave
        {
            get
            {
                return this._canSave;
            }

            private set
            {
                this._canSave = value;
            }
        }

        /// <summary>
        /// Gets or sets the current file path.
        /// </summary>
        public string CurrentFilePath
        {
            get
            {
                return this._currentFilePath;
            }

            set
            {
                this._currentFilePath = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected form.
        /// </summary>
        public IFormMenuViewModel SelectedForm
        {
            get
            {
                return this._selectedForm;
            }

            set
            {
                this._selectedForm = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected mandatory form.
        /// </summary>
        public IFormMenuViewModel SelectedMandatoryForm
        {
            get
            {
                return this._selectedMandatoryForm;
            }

            set
            {
                this._selectedMandatoryForm = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected vob.
        /// </summary>
        public IVobMenuViewModel SelectedVob
        {
            get
            {
                return this._selectedVob;
            }

            set
            {
                this._selectedVob = value;
            }
        }
        /// <summary>
        /// Gets a value indicating whether the open workbook's model holds unsaved changes, read
        /// from the model itself rather than from the IsDirty flag kept here.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                return this.CurrentWorkbook != null && this.CurrentWorkbook.Model.IsDirty;
            }
        }

        /// <summary>
        /// Gets or sets the document that was activated last; it becomes the scope, and clearing
        /// it clears the scope when that document was the scope.
        /// </summary>
        public IDocumentViewModel ActiveDocument
        {
            get
            {
                return this._activeDocument;
            }

            set
            {
                var old = this._activeDocument;
                this._activeDocument = value;
                this.FollowScope(old, value);
            }
        }

        /// <summary>
        /// Gets or sets the explorer that was activated; it becomes the scope in the same way.
        /// </summary>
        public garmeTro.Designer.Core.ViewModels.Explore.ExplorerViewModel ExplorerViewModel
        {
            get
            {
                return this._explorerViewModel;
            }

            set
            {
                var old = this._explorerViewModel;
                this._explorerViewModel = value;
                this.FollowScope(old, value);
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// A pane that is activated becomes the scope; one that is cleared takes the scope with it
        /// only when it was the scope.
        /// </summary>
        private void FollowScope(IScope old, IScope value)
        {
            if (value != null || this.Scope == old)
            {
                this.Scope = value;
            }
        }

        /// <summary>
        /// The on current workbook dirty changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void OnCurrentWorkbookDirtyChanged(object sender, DirtyChangedEventArgs e)
        {
            this.UpdateIsDirty();
        }

        /// <summary>
        /// The update is dirty.
        /// </summary>
        private void UpdateIsDirty()
        {
            if (this.CurrentWorkbook == null)
            {
                return;
            }

            // A new workbook can be saved while still clean. Example: IsDirty false and
            // IsNewWorkbook true gives CanSave true.
            this.IsDirty = this.CurrentWorkbook.Model.IsDirty;
            this.CanSave = this.IsDirty || this.IsNewWorkbook;
            // Published on every recompute, even when neither flag changed.
            this.Messenger.Publish(new WorkbookStateMessage(this));
        }
        #endregion
    }
}

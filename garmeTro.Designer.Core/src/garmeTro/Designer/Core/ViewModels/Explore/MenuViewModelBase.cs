/*
 * Base view model for explore-tree menu nodes backed by a localized node, routing title and
 * description edits through an optional undo/redo service. Each setter ignores unchanged values,
 * captures the old value and wraps the set and the restore in a RelayCommand. With a service, the
 * command is executed and recorded; without one, the base property is assigned directly. Derived
 * types reach the same path through ExecuteRecorded and the UndoRedoService property. They can
 * also extend the property grid by overriding GetPropertyDescriptions, which here yields a single
 * editable text entry for Title.
 */
using System;
using System.Collections.Generic;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.ViewModels.Core;
using App2;

namespace garmeTro.Designer.Core.ViewModels.Explore
{
    public class MenuViewModelBase : LocalizedViewModel,
        IPropertyDescriptionSource,
        IBringIntoView
    {
        public event EventHandler PropertyDescriptionsChanged;
        private readonly string imageUri;
        private readonly IUndoRedoService undoRedoService;
        private bool isEditable;
        private PropertyChangeRelay propertyChangeRelay;
        public MenuViewModelBase(LocalizedNode node, string imageUri,
            IUndoRedoService undoRedoService)
            : base(node)
        {
            this.imageUri = imageUri;
            this.undoRedoService = undoRedoService;
            // Created once per instance and kept for its lifetime, bound to this view model and
            // the node it wraps.
            propertyChangeRelay = new PropertyChangeRelay(this, node);
        }

        public override string Title
        {
            get { return base.Title; }
            set
            {
                // Skipping an equal value avoids recording an undo step that changes nothing.
                if (base.Title == value)
                    return;
                var oldValue = base.Title;
                // The redo delegate sets the new title and the undo delegate restores the one
                // captured just above. Running it through ExecuteCommand also records the step for undo.
                var action = new RelayCommand("Title text change",
                    p => base.Title = value, p => base.Title = oldValue, null);
                // Without a service the new title is applied directly and no undo step exists for
                // it.
                if (undoRedoService != null)
                    undoRedoService.ExecuteCommand(action, null);
                else
                    base.Title = value;
            }
        }

        public override string Description
        {
            get { return base.Description; }
            set
            {
                if (base.Description == value)
                    return;
                var oldValue = base.Description;
                // Same pattern as Title: undo restores the description captured just before the
                // change.
                var action = new RelayCommand("Title text change",
                    p => base.Description = value, p => base.Description = oldValue, null);
                if (undoRedoService != null)
                    undoRedoService.ExecuteCommand(action, null);
                else
                    base.Description = value;
            }
        }

        /// <summary>
        /// Pure view state, so changes notify bindings but bypass the undo service.
        /// </summary>
        public bool IsEditable
        {
            get { return isEditable; }
            set
            {
                if (isEditable == value)
                    return;
                isEditable = value;
                RaisePropertyChanged(() => IsEditable);
            }
        }

        public string ImageUri
        {
            get { return imageUri; }
        }

        /// <summary>
        /// Runs the command through the undo service; the base constructor seeds the title and
        /// description before the service is set, and then the command runs unrecorded.
        /// </summary>
        protected void ExecuteRecorded(IUndoableCommand command)
        {
            if (undoRedoService != null)
                undoRedoService.ExecuteCommand(command, null);
            else
                command.Execute(null);
        }

        protected IUndoRedoService UndoRedoService
        {
            get { return undoRedoService; }
        }

        public virtual IEnumerable<PropertyDescription> GetPropertyDescriptions()
        {
            // OrderIndex positions this entry within its group and DataTemplateKey picks the
            // text-box editor; an override that wants to keep this Title entry has to enumerate
            // the base sequence itself.
            yield return new PropertyDescription(typeof(MenuViewModelBase))
            {
                PropertyName = "Title",
                PropertyPath = "Title",
                Description = "sdf",
                DisplayName = "Title",
                GroupName = "Opšte",
                IsExpanded = false,
                IsReadonly = false,
                OrderIndex = 5,
                PropertyType = typeof(string),
                DataTemplateKey = "PropertyName_TextBox"
            };

        }
    }

}

/*
 * Wraps a Form node for an explorer menu and property grid. Edits to its name, render type and
 * concern type go through the undo/redo service, so each one can be reversed. The property
 * descriptions add entries for those three properties after the base list. The Edit, Delete and
 * Translate commands are created on first access and exposed as context menu items. Delete asks
 * for confirmation and then removes the form from the workbook held by the state service.
 */
using System.Collections.Generic;
using App2;
using Cirrious.MvvmCross.Localization;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Entities;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Entities.Sop.Nodes.PrintOptions;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.Platform;
using garmeTro.Designer.Core.ViewModels.Designer.Forms;

namespace garmeTro.Designer.Core.ViewModels.Explore
{
    public class FormMenuViewModel : FormMenuViewModelBase, IFormMenuViewModel, IContextMenuItemsProvider
    {
        /// <summary>
        /// Supplies the current workbook, which the delete command removes the form from.
        /// </summary>
        private readonly IStateService _stateService;
        /// <summary>
        /// Shows the delete confirmation and the translate notice.
        /// </summary>
        private readonly IMessageBoxService _messageBoxService;

        public FormMenuViewModel(
            Form node,
            string imageUrl,
            EquipmentTypes equipmentTypes,
            IStateService stateService,
            IMessageBoxService messageBoxService,
            IUndoRedoService undoRedoService) :
            base(node, imageUrl, equipmentTypes, undoRedoService)
        {
            _stateService = stateService;
            _messageBoxService = messageBoxService;
        }

        public FormConcernTypeEnumeration FormConcernType
        {
            get { return Node.FormConcernType; }
            set
            {
                // Assigning the value the node already holds returns here, so no command is
                // issued.
                if (Node.FormConcernType == value) return;

                // The old value is captured before the command is built, so the undo delegate
                // restores it; reading Node.FormConcernType inside that delegate would return the
                // new value instead.
                var oldValue = Node.FormConcernType;
                // The node is changed only through the command's first delegate, and its second
                // delegate puts oldValue back.
                UndoRedoService.ExecuteCommand(new RelayCommand(
                    "EditFormCommand",
                    cp => Node.FormConcernType = value,
                    cp => Node.FormConcernType = oldValue,
                    null), null);
            }
        }

        public ReportRenderOptionEnumerable RenderType
        {
            get { return Node.RenderType; }
            set
            {
                // Same pattern as FormConcernType: an equal value is skipped and the old value is
                // captured for undo.
                if (Node.RenderType == value) return;

                var oldValue = Node.RenderType;
                UndoRedoService.ExecuteCommand(new RelayCommand(
                    "EditFormCommand",
                    cp => Node.RenderType = value,
                    cp => Node.RenderType = oldValue,
                    null), null);
            }
        }

        public string Name
        {
            get { return Node.Name; }
            set
            {
                // String equality here, so a name that matches the current one issues no command.
                if (Node.Name == value) return;

                var oldValue = Node.Name;
                UndoRedoService.ExecuteCommand(new RelayCommand(
                    "EditFormCommand",
                    cp => Node.Name = value,
                    cp => Node.Name = oldValue,
                    null), null);
            }
        }

        /// <summary>
        /// The base descriptions are yielded first and these three follow. Their yield order
        /// differs from OrderIndex: Name is 7, FormConcernType is 10 and RenderType is 50.
        /// </summary>
        public override IEnumerable<PropertyDescription> GetPropertyDescriptions()
        {
            foreach (var item in base.GetPropertyDescriptions())
                yield return item;

            yield return new PropertyDescription(typeof (FormMenuViewModel))
                             {
                                 PropertyName = "RenderType",
                                 PropertyPath = "RenderType",
                                 Description = "FormRenderTypeDescription",
                                 DisplayName = "FormRenderType",
                                 GroupName = "DesignerGroupPropertyText",
                                 IsExpanded = false,
                                 IsReadonly = false,
                                 OrderIndex = 50,
                                 PropertyType = typeof (ReportRenderOptionEnumerable)
                             };

            yield return new PropertyDescription(typeof (FormMenuViewModel))
                {
                    PropertyName = "FormConcernType",
                    PropertyPath = "FormConcernType",
                    Description = "FormConcernTypeDescription",
                    DisplayName = "FormConcernTypePropertyText",
                    GroupName = "DesignerGroupPropertyText",
                    IsExpanded = false,
                    IsReadonly = false,
                    OrderIndex = 10,
                    PropertyType = typeof (FormConcernTypeEnumeration)
                };

            yield return new PropertyDescription(typeof (FormMenuViewModel))
            {
                PropertyName = "Name",
                PropertyPath = "Name",
                Description = "FormNamedescription",
                DisplayName = "Name",
                GroupName = "DesignerGroupPropertyText",
                IsExpanded = false,
                IsReadonly = false,
                OrderIndex = 7,
                PropertyType = typeof (string)
            };
        }


        /// <summary>
        /// Hides the base Node and casts it to Form; the constructor receives a Form, so the cast
        /// holds for the node passed in.
        /// </summary>
        new public Form Node
        {
            get { return (Form) base.Node; }
        }

        private IMvxCommand _deleteCommand;
        public IMvxCommand DeleteCommand
        {
            // Created once and reused on later reads.
            get { return _deleteCommand ?? (_deleteCommand = new MvxCommand(() =>
                {
                    // MessageBoxResult.No is passed alongside the question; the form is removed
                    // only when the call returns true.
                    if (_messageBoxService.ShowYesNoQuestionBox("Are you sure you want to delete the form?", "Delete", MessageBoxResult.No))
                    {
                        _stateService.CurrentWorkbook.RemoveForm(Node);
                    }
                })); }
        }

        private IMvxCommand _editCommand;
        public IMvxCommand EditCommand
        {
            get
            {
                // Navigates to the form's document view, identifying the form by its Guid Id.
                return _editCommand ?? (_editCommand = new MvxCommand(() => 
                    ShowViewModel<FormDocumentViewModel>(new EntityIdRequest<System.Guid>(Node.Id))
                  ));
            }
        }

        private IMvxCommand _translateCommand;
        public IMvxCommand TranslateCommand
        {
            get
            {
                // The can-execute delegate always returns true, and the command only shows an
                // information box.
                return _translateCommand ?? (_translateCommand = new MvxCommand(()=>
                {
                    _messageBoxService.ShowInfoBox("Iti za translate t translation of eq only for eq @ top level. e.g when u translate a design the eq gets translated", "Translate",
                    new object[0]);
                }, () => true));
            }
        }

        /// <summary>
        /// Declared with new, so a call made through a base-class reference does not reach this
        /// method. The items are built on each enumeration, but they share the cached command
        /// instances.
        /// </summary>
        new public IEnumerable<ContextMenuItem> GetContextMenuItems()
        {
            yield return new ContextMenuItem("Edit", "Edit", EditCommand, false);
            yield return new ContextMenuItem("Delete", "Delete", DeleteCommand, false);
            yield return new ContextMenuItem("Translate", "Translate", TranslateCommand, false);
        }
    }
}

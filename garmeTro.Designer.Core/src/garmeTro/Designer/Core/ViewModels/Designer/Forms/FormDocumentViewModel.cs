/*
 * Shows one form of the current workbook as a mind map and closes the view when a message reports
 * that same form removed.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Services.FieldTypes;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;
using garmeTro.Designer.Core.ViewModels.MindMap;
using garmeTro.Designer.Core.ViewModels.MindMap.Source;
using garmeTro.Platform.Core.Messages;

using App2;

namespace garmeTro.Designer.Core.ViewModels.Designer.Forms
{
    public class FormDocumentViewModel : MindMapViewModelBase
    {
        /// <summary>
        /// Held in a field so the messenger subscription stays alive as long as this view model.
        /// </summary>
        private MvxSubscriptionToken _formRemovedMessageToken;

        public FormDocumentViewModel(
            IMindMapSourceFactory mindmapSourceFactory,
            IStateService stateService,
            IUndoRedoService undoRedoService,
            IMvxMessenger messenger,
            ICommandService commandService)
            : base(mindmapSourceFactory, stateService, undoRedoService, messenger, commandService)
        {
            _formRemovedMessageToken = messenger.Subscribe<FormRemovedMesage>(OnFormRemoved);
        }

        private void OnFormRemoved(FormRemovedMesage m)
        {
            // Only a removal of the form this map shows, matched by its Id against MindMapId,
            // closes the view; other removals are ignored.
            if (m.Form.Id == MindMapId)
            {
                this.Close();
            }
        }

        protected override MindMapNodeViewModelBase CreateRootNode()
        {
            // The form is looked up by MindMapId in the current workbook, so that workbook must
            // hold it when the root node is built.
            var form = this._stateService.CurrentWorkbook.GetForm(MindMapId);

            return new FormNodeViewModel(form);
        }
    }
}

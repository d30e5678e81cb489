/*
 * A mind-map document view model for a single Vob observation. Its root node is built from the
 * observation in the current workbook whose id is MindMapId. The constructor subscribes to removal
 * messages, and the document closes itself when the observation it shows is removed.
 */
using System;
using App2;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.ViewModels.Core;
using garmeTro.Designer.Core.ViewModels.Designer;
using garmeTro.Designer.Core.ViewModels.Designer.Observations;
using garmeTro.Designer.Core.ViewModels.Designer.Observations.NodeViewModels;
using garmeTro.Designer.Core.ViewModels.MindMap;
using garmeTro.Designer.Core.ViewModels.MindMap.Source;
using Cirrious.MvvmCross.Plugins.Messenger;
using garmeTro.Platform.Core.Messages;


namespace garmeTro.Designer.Core.ViewModels.Designer.Observations
{
    public class VobDocumentViewModel : MindMapViewModelBase
    {
        private Guid _workbookId = Guid.Empty;
        /// <summary>
        /// The token is kept in a field because an MvvmCross messenger subscription ends once its
        /// token is garbage collected.
        /// </summary>
        private MvxSubscriptionToken _vobRemovedToken;

        public VobDocumentViewModel(IMindMapSourceFactory mindmapSourceFactory, IStateService stateService,
            IUndoRedoService undoRedoService, IMvxMessenger messenger,
            ICommandService commandService)
            : base(mindmapSourceFactory, stateService, undoRedoService, messenger, commandService)
        {
            this._vobRemovedToken = messenger.Subscribe<ObservationRemovedMesage>(OnObservationRemoved);
        }

        public override bool CanClose
        {
            get
            {
                return true;
            }
        }

        void OnObservationRemoved(ObservationRemovedMesage message)
        {
            // This is compared with MindMapId, the same id CreateRootNode looks up, so only the
            // document showing the removed observation closes.
            if (message.Vob.Id == MindMapId)
            {
                 this.Close();
            }
        }

        protected override MindMapNodeViewModelBase CreateRootNode()
        {
            var vob = _stateService.CurrentWorkbook.GetObservation(MindMapId);
            return new VobNodeViewModel(vob);
        }
    }
}

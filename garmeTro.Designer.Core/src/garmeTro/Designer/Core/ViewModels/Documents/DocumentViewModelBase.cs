/*
 * Base for document view models that links each document to the shared state service and closes
 * documents when a SopChangedMessage arrives. Activation makes the document the active one.
 * Closing clears that only if the document is still active, then passes itself to Close(this).
 * Node property changes are forwarded under the same name, and the settable properties notify only
 * when their value really changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.ViewModels.Core;
using garmeTro.Platform.Core.Messages;
using App2;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.Platform;

namespace garmeTro.Designer.Core.ViewModels.Documents
{
    public abstract class DocumentViewModelBase : LocalizedViewModel, IDocumentViewModel, IDockableViewModel, IViewModelLifeCycleInfo
    {
        protected readonly IStateService _stateService;
        private readonly IUndoRedoService _undoRedoService;
        private readonly IMvxMessenger _messenger;
        /// <summary>
        /// Unlike _messenger, this is not injected; MessengerService fetches it from the
        /// ServiceLocator.
        /// </summary>
        private IMvxMessenger _messengerService;
        private bool _isSelected;
        private MvxSubscriptionToken _sopToken;
        private IList<object> _selection = new ObservableCollection<object>();
        private bool _canClose = true;

        protected DocumentViewModelBase(IStateService stateService, IUndoRedoService undoRedoService, IMvxMessenger messenger)
        {
            _stateService = stateService;
            _undoRedoService = undoRedoService;
            _messenger = messenger;

            // The token is kept in a field because MvvmCross messenger subscriptions are weak by
            // default and last only while the token is referenced.
            _sopToken = messenger.Subscribe<SopChangedMessage>(OnSopChanged);
        }

        protected virtual void OnSopChanged(SopChangedMessage message)
        {
            // By default any SOP change closes the document; subclasses can override this to react
            // differently.
            Close();
        }

        public IMvxCommand CloseCommand
        {
            get
            {
                // Each read of the property builds a new command instance.
                return new MvxCommand(() =>
                    {
                        Mvx.Trace("closing {0}", this);
                        Close();
                    });
            }
        }

        public LocalizedNode Entity
        {
            get { return Node; }
        }

        public IMvxMessenger MessengerService
        {
            // Resolved and cached on first use; if the lookup yields null, the next access looks
            // it up again because ?? re-evaluates.
            get { return _messengerService ?? (_messengerService = ServiceLocator.Instance.GetService<IMvxMessenger>()); }
        }

        public bool IsEntity(EntityBase compare)
        {
            return Node == compare;
        }

        protected virtual void OnNodePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The name is forwarded unchanged, so bindings to a view model property with the same
            // name as the node property refresh.
            RaisePropertyChanged(e.PropertyName);
        }

        public bool IsSingleton
        {
            get { return false; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                    return;
                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }

        public IList<object> Selection
        {
            get { return _selection; }
            set
            {
                // Only reference equality is checked, so assigning a different list with identical
                // items still raises a notification.
                if (_selection == value)
                    return;
                _selection = value;
                RaisePropertyChanged(() => Selection);
            }
        }
        public IUndoRedoService UndoRedoService { get { return _undoRedoService; } }
        public virtual bool CanFloat { get { return false; }}
        public virtual bool CanClose
        {
            get { return _canClose; }
            set
            {
                if (_canClose == value)
                    return;

                _canClose = value;
                RaisePropertyChanged(() => CanClose);
            }
        }

        public virtual bool CanPin
        {
            get { return false; }
        }

        public virtual void Close()
        {
            // Clearing only when this document is active keeps another document's active state
            // when a background document closes.
            if (_stateService.ActiveDocument == this)
                _stateService.ActiveDocument = null;

            Close(this);
        }

        public DockPosition PreferredDock { get { return DockPosition.Center; }}

        public virtual void OnActivated()
        {
            // OnDeactivated does not undo this, so the document stays active until another one
            // activates or this one closes.
            _stateService.ActiveDocument = this;
        }

        public virtual void OnDeactivated()
        {
        }
    }
}

/*
 * Redo command bound to whichever undo/redo scope is current. On each scope change message, the
 * StackUpdated subscription moves from the old scope's service to the new one. Each scope change
 * or stack update raises CanExecuteChanged, so bound controls query CanExecute again, and
 * CanExecute asks the current service whether a redo is possible.
 */
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.Messages;
using System;

namespace garmeTro.Designer.Core.Services.Commands
{
    public class RedoCommand : garmeTro.Designer.Core.Services.Commands.IRedoCommand
    {
        private MvxSubscriptionToken _scopeChangedMessageToken;
        private IUndoRedoScope _CurrentScope;

        public RedoCommand(IMvxMessenger messenger)
        {
            // The token is kept in a field because MvvmCross messenger subscriptions are dropped
            // once their token is collected.
            _scopeChangedMessageToken = messenger.Subscribe<ScopeChangedMessage>(OnScopeChanged);
        }

        private void OnScopeChanged(ScopeChangedMessage message)
        {
            // Unhooking the old service first stops its stack changes from raising this command's
            // event after the switch.
            var oldScope = message.OldScope as IUndoRedoScope;
            if (oldScope != null)
            {
                if (oldScope.UndoRedoService != null)
                {
                    oldScope.UndoRedoService.StackUpdated -= OnStackUpdated;
                }
            }

            var newScope = message.NewScope as IUndoRedoScope;
            if (newScope != null)
            {
                if (newScope.UndoRedoService != null)
                {
                    newScope.UndoRedoService.StackUpdated += OnStackUpdated;
                }
            }

            // A new scope that is not an IUndoRedoScope leaves the field null, which makes
            // CanExecute return false.
            _CurrentScope = newScope;

            RaiseCanExecuteChanged();
        }

        private void OnStackUpdated(object sender, EventArgs e)
        {
            RaiseCanExecuteChanged();
        }

        #region IMvxCommand

        public bool CanExecute()
        {
            return CanExecute(null);
        }

        public void Execute()
        {
            Execute(null);
        }

        #endregion

        #region ICommand

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns false when there is no current scope or the scope has no service; otherwise the
        /// service's CanRedo decides.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            if (_CurrentScope != null)
            {
                if (_CurrentScope.UndoRedoService != null)
                {
                    return _CurrentScope.UndoRedoService.CanRedo();
                }
            }

            return false;
        }

        public void Execute(object parameter)
        {
            // The guard turns Execute into a no-op whenever _CurrentScope or its service is null,
            // so the call below never dereferences null.
            if (!CanExecute(parameter))
            {
                return;
            }

            _CurrentScope.UndoRedoService.Redo();
        }

        #endregion
    }
}

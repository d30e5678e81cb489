/*
 * Tracks the workbook that is currently open and broadcasts changes to it. Assigning
 * CurrentWorkbook first runs the overridable OnSopChanged hook, which by default closes the
 * previous workbook, and then publishes a SopChangedMessage. A ShutDownMessage received through
 * the messenger closes whatever workbook is current.
 */
using System;
using Cirrious.MvvmCross.Plugins.Messenger;
using garmeTro.Platform.Core.Interfaces;
using garmeTro.Platform.Core.Messages;

namespace garmeTro.Platform.Core.Services.State
{
    public class CoreStateService : ICoreStateService
    {
        private readonly IMvxMessenger _messenger;
        /// <summary>
        /// The token is held in a field because an MvvmCross messenger subscription lasts only
        /// while its token is kept alive.
        /// </summary>
        private readonly MvxSubscriptionToken _shutDownToken;
        private IWorkbookAccess _currentWorkbook;

        public CoreStateService(IMvxMessenger messenger)
        {
            _messenger = messenger;

            _shutDownToken = _messenger.Subscribe<ShutDownMessage>(OnShutDown);
        }

        public IWorkbookAccess CurrentWorkbook
        {
            get { return _currentWorkbook; }
            set
            {
                // This is a reference comparison, so assigning the same workbook again neither
                // closes it nor publishes a message.
                if (_currentWorkbook == value)
                    return;

                var oldSetup = _currentWorkbook;
                _currentWorkbook = value;
                // The hook runs before the publish, so subscribers see the old workbook already
                // closed; a null old value skips the close.
                OnSopChanged(oldSetup, value);
                Messenger.Publish(new SopChangedMessage(this, oldSetup, value, ChangeReason.New));
            }
        }

        protected IMvxMessenger Messenger
        {
            get { return _messenger; }
        }

        protected virtual void OnSopChanged(IWorkbookAccess oldSetup, IWorkbookAccess newSetup)
        {
            if (oldSetup != null)
                oldSetup.Close();
        }

        private void OnShutDown(ShutDownMessage msg)
        {
            if (CurrentWorkbook != null)
                CurrentWorkbook.Close();
        }
    }
}

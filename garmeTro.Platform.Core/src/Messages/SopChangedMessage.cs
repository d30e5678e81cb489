/*
 * A messenger message announcing that the current workbook access changed, carrying both the
 * previous and the new access together with a reason.
 */
using Cirrious.MvvmCross.Plugins.Messenger;
using garmeTro.Platform.Core.Interfaces;

namespace garmeTro.Platform.Core.Messages
{
    public class SopChangedMessage : MvxMessage
    {
        /// <summary>
        /// CoreStateService publishes this after OnSopChanged has run, so OldWorkbookAccess may
        /// already be closed, and either access may be null.
        /// </summary>
        public SopChangedMessage(object sender, IWorkbookAccess oldWorkbookAccess, IWorkbookAccess newWorkbookAccess, ChangeReason reason) :
            base(sender)
        {
            OldWorkbookAccess = oldWorkbookAccess;
            NewWorkbookAccess = newWorkbookAccess;
            Reason = reason;
        }

        public IWorkbookAccess OldWorkbookAccess { get; private set; }

        public IWorkbookAccess NewWorkbookAccess { get; private set; }

        public ChangeReason Reason { get; private set; }
    }
}

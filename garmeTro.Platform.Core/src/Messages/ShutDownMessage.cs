/*
 * A messenger message with no payload; CoreStateService subscribes to it to close the current
 * workbook.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace garmeTro.Platform.Core.Messages
{
    public class ShutDownMessage : MvxMessage
    {

        public ShutDownMessage(object sender) : base(sender)
        {
        }
    }
}

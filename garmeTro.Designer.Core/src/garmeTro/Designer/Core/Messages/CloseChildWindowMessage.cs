/*
 * A messenger message with no payload beyond the sender given to MvxMessage.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace garmeTro.Designer.Core.Messages
{
    public class CloseChildWindowMessage : MvxMessage
    {
        public CloseChildWindowMessage(object sender)
            : base(sender)
        { 
        }
    }
}

/*
 * A payload-free MvvmCross messenger message that carries only its sender, for subscribers to
 * react to.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace garmeTro.Designer.Core.Messages
{
    public class SopExportedMessage : MvxMessage
    {
        public SopExportedMessage(object sender) : base(sender)
        {
        }
    }
}

/*
 * A messenger message that hands the removed Form to subscribers, along with the sender passed to
 * the base message.
 */
using garmeTro.Core.Entities.Sop;
using Cirrious.MvvmCross.Plugins.Messenger;

namespace garmeTro.Platform.Core.Messages
{
    public class FormRemovedMesage : MvxMessage
    {

        public FormRemovedMesage(object sender, Form form)
            : base(sender)
        {
            Form = form;
        }

        public Form Form { get; private set;}
    }
}

/*
 * A messenger message that carries a Vob to subscribers; the Vob is set once in the constructor
 * and is read-only from outside.
 */
using Cirrious.MvvmCross.Plugins.Messenger;
using garmeTro.Core.Entities.Sop;

namespace garmeTro.Platform.Core.Messages
{
    public class ObservationRemovedMesage :MvxMessage
    {
        public ObservationRemovedMesage(object sender, Vob vob)
            : base(sender)
        {
            Vob = vob;
        }

        public Vob Vob { get; private set; }
    }
}

/*
 * Declares ChangeReason, an enumeration with exactly two values: None and New.
 */
using Cirrious.MvvmCross.Plugins.Messenger;
using garmeTro.Platform.Core.Interfaces;

namespace garmeTro.Platform.Core.Messages
{
    public enum ChangeReason {None, New}
}

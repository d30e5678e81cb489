/*
 * Sync schedule period plus flags for GSM syncing and roaming permission.
 */
using System;

namespace garmeTro.Core.Assets
{
    public interface ISyncSettings
    {
        TimeSpan Period { get; }

        bool SyncOnGsm { get; }

        bool AllowRoaming { get; }
    }
}

/*
 * A save strategy that stamps the settings' UpdateDate with the current UTC time just before
 * saving and does nothing after the save.
 */
using System;
using garmeTro.Core.Entities.Sop;

namespace garmeTro.Platform.Core.Strategies
{
    public class UpdateChangeDateStrategy : ISaveStrategy
    {
        public void OnSaving(SopSetup setup)
        {
            setup.SopSettings.UpdateDate = DateTime.UtcNow;
        }

        public void OnSaved(SopSetup setup)
        {
        }
    }
}

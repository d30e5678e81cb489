/*
 * Pair of hooks, OnSaving and OnSaved, each receiving the SopSetup.
 */
using garmeTro.Core.Entities.Sop;

namespace garmeTro.Platform.Core.Strategies
{
    public interface ISaveStrategy
    {
        void OnSaving(SopSetup setup);
        void OnSaved(SopSetup setup);
    }
}

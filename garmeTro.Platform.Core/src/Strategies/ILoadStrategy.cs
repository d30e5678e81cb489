/*
 * Single hook, OnLoad, that receives a SopSetup and returns nothing.
 */
using garmeTro.Core.Entities.Sop;

namespace garmeTro.Platform.Core.Strategies
{
    public interface ILoadStrategy
    {
        void OnLoad(SopSetup setup);
    }
}

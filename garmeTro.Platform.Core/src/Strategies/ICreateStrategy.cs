/*
 * Hook, OnCreated, that receives a SopSetup together with its IWorkbookAccess.
 */
using garmeTro.Core.Entities.Sop;
using garmeTro.Platform.Core.Interfaces;

namespace garmeTro.Platform.Core.Strategies
{
    public interface ICreateStrategy
    {
        void OnCreated(SopSetup setup, IWorkbookAccess access);
    }
}

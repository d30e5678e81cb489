/*
 * Bundles a sync service with its sync settings behind one contract.
 */
namespace garmeTro.Core.Assets
{
    public interface IDataConnection
    {
        ISyncService SyncService { get; }

        ISyncSettings SyncSettings { get; }
    }
}

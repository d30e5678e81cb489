/*
 * Runs a sync given a connection that carries both service and settings.
 */
namespace garmeTro.Core.Assets
{
    public interface ISyncService
    {
        void Sync(IDataConnection connection);
    }
}

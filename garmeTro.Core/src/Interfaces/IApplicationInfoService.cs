/*
 * Exposes the application folder path as one read-only string.
 */
namespace garmeTro.Core.Interfaces
{
    public interface IApplicationInfoService
    {
        string ApplicationFolder { get; }
    }
}

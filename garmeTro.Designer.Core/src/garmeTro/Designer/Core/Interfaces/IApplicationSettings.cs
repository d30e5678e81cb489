
/*
 * Contract for a settings flag telling whether the application has started once.
 */
namespace garmeTro.Designer.Core.Interfaces
{
    public interface IApplicationSettings
    {
        bool ApplicationStartedOnce { get; set; }
    }
}

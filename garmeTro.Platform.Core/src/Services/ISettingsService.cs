/*
 * Contract for a license string, typed named values, and persisting them through Save.
 */
namespace garmeTro.Platform.Core.Services
{
    public interface ISettingsService
    {
        string License { get; set; }
        void Save();

        T GetValue<T>(string name);
        void SetValue<T>(string name, T value);
    }
}

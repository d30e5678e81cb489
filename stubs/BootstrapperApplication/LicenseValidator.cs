// Stand-in for the bootstrapper UI host's licence-validator contract (Evnonex.Wix.BootstrapperApplication.Utilities.ILicenseValidator);
// the host is not rebuilt.
namespace Evnonex.Wix.BootstrapperApplication.Utilities
{
    public interface ILicenseValidator
    {
        bool IsKeyValid(string key);
        string GetMachineKey();
    }
}

/*
 * Implements ILicenseValidator with fixed answers: a key passes only on an exact match with one of
 * two literals, and the machine key is constant.
 */
using Evnonex.Wix.BootstrapperApplication.Utilities;

namespace Evnonex.DummyLicenseValidator
{
    public class LicenseValidator : ILicenseValidator
    {
        public bool IsKeyValid(string key)
        {
            if (key == "11111-11111-11111-11111")
                return true;
            if (key == "222")
                return true;
            // Null, empty or case-differing keys reach here and are rejected.
            return false;
        }
            
        public string GetMachineKey()
        {
            // Same value on every call.
            return "12345678901234567890";
        }
    }
}

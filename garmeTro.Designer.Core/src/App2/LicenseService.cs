using System.Collections.Generic;

namespace App2
{
    public interface LicenseService
    {
        /// <summary>
        /// Try pattern: the bool reports success and feedbackMessages carries the reasons of a failure.
        /// </summary>
        bool TryValidateStoredLicense(out IEnumerable<string> feedbackMessages);
        bool TryActivate(string license, out IEnumerable<string> feedbackMessages);
        string GetProductFeature(string settingName);
        int PrimaryFeatureLimit { get; }
        int SecondaryFeatureLimit { get; }
        int TertiaryFeatureLimit { get; }
    }
}

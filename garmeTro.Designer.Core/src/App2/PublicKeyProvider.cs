using System.Configuration;

namespace App2
{
    /// <summary>
    /// Reads the public key that licences are verified with from the application's settings
    /// (appSettings); null when none is configured, so no licence verifies.
    /// </summary>
    public class PublicKeyProvider : IPublicKeyProvider
    {
        public string GetPublicKey(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }
}

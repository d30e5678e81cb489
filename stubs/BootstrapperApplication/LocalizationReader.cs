// Stand-in for the bootstrapper UI host's localisation reader (Evnonex.Wix.BootstrapperApplication.Localization.LocalizationReader);
// the host is not rebuilt. The parts only construct it, so it keeps what it is built with.
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Evnonex.Wix.BootstrapperApplication.Localization
{
    public class LocalizationReader
    {
        private readonly string _culture;
        private readonly Engine _engine;
        private readonly string _keyPrefix;

        public LocalizationReader(string culture, Engine engine, string keyPrefix)
        {
            _culture = culture;
            _engine = engine;
            _keyPrefix = keyPrefix;
        }
    }
}

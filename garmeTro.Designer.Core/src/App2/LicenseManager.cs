namespace App2
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;

    using garmeTro.Platform.Core.Services;

    using Portable.Licensing.Validation;

    /// <summary>
    /// Holds the licence loaded by the last activation or stored-licence check; every feature limit
    /// is read from it, so limits reflect whichever licence was loaded last, even one that then
    /// failed validation.
    /// </summary>
    public class LicenseManager : LicenseService
    {
        #region Fields
        /// <summary>
        /// The _settings service.
        /// </summary>
        private readonly ISettingsService _settingsService;

        /// <summary>
        /// The _public key provider.
        /// </summary>
        private readonly IPublicKeyProvider _publicKeyProvider;

        /// <summary>
        /// The license.
        /// </summary>
        private global::Portable.Licensing.License _license;
        #endregion
        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseManager"/> class.
        /// </summary>
        /// <param name="settingsService">
        /// The settings service.
        /// </param>
        /// <param name="publicKeyProvider">
        /// The public key provider.
        /// </param>
        public LicenseManager(ISettingsService settingsService, IPublicKeyProvider publicKeyProvider)
        {
            _settingsService = settingsService;
            _publicKeyProvider = publicKeyProvider;
        }
        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The try validate stored license.
        /// </summary>
        /// <param name="feedbackMessages">
        /// The feedback messages.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool TryValidateStoredLicense(out IEnumerable<string> feedbackMessages)
        {
            // Re-checks the licence kept in settings, for example at start-up; nothing is written
            // back, so a failing stored licence stays in settings.
            var settingsLicense = _settingsService.License;
            return InternalTrySetLicense(settingsLicense, out feedbackMessages);
        }

        /// <summary>
        /// The try activate.
        /// </summary>
        /// <param name="license">
        /// The license.
        /// </param>
        /// <param name="feedbackMessages">
        /// The feedback messages.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool TryActivate(string license, out IEnumerable<string> feedbackMessages)
        {
            // Settings are written and saved only after the licence loads and validates, so a
            // rejected key never replaces the stored one.
            if (InternalTrySetLicense(license, out feedbackMessages))
            {
                _settingsService.License = license;
                _settingsService.Save();
                return true;
            }

            return false;
        }

        /// <summary>
        /// The get product feature.
        /// </summary>
        /// <param name="settingName">
        /// The setting name.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public string GetProductFeature(string settingName)
        {
            // Before any licence has loaded, every feature reads as null, which the limit
            // properties turn into -1.
            return _license == null ? null : _license.ProductFeatures.Get(settingName);
        }

        #region Properties

        /// <summary>
        /// Gets the primary feature limit.
        /// </summary>
        public int PrimaryFeatureLimit
        {
            get
            {
                // The three limits differ only in the feature name they look up; each yields -1
                // when the licence lacks that feature.
                return GetSettingValueAsInt(EmbeddedStrings.GetString(775));
            }
        }

        /// <summary>
        /// Gets the secondary feature limit.
        /// </summary>
        public int SecondaryFeatureLimit
        {
            get
            {
                return GetSettingValueAsInt(EmbeddedStrings.GetString(796));
            }
        }

        /// <summary>
        /// Gets the tertiary feature limit.
        /// </summary>
        public int TertiaryFeatureLimit
        {
            get
            {
                return GetSettingValueAsInt(EmbeddedStrings.GetString(813));
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// The get setting value as int.
        /// </summary>
        /// <param name="settingName">
        /// The setting name.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        private int GetSettingValueAsInt(string settingName)
        {
            // Returns -1 for a missing or empty feature, so callers must treat -1 as "no value"
            // rather than as a count. A non-numeric value makes int.Parse throw instead.
            var settingValue = GetProductFeature(settingName);

            if (string.IsNullOrEmpty(settingValue))
            {
                return -1;
            }

            return int.Parse(settingValue);
        }

        /// <summary>
        /// The internal try set license.
        /// </summary>
        /// <param name="newLicense">
        /// The new license.
        /// </param>
        /// <param name="feedbackMessages">
        /// The feedback messages.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool InternalTrySetLicense(string newLicense, out IEnumerable<string> feedbackMessages)
        {
            // The caller's list is bound before any early return, so it is never null; on null or
            // empty input it stays empty while the result is false.
            var messages = new List<string>();
            feedbackMessages = messages;
            if (string.IsNullOrEmpty(newLicense))
            {
                return false;
            }

            try
            {
                // A load that throws leaves the previous licence in place; a load that succeeds
                // replaces it before validation, so a licence that fails validation is still the
                // one feature lookups read.
                _license = global::Portable.Licensing.License.Load(newLicense);
            }
            catch (XmlException)
            {
                messages.Add(EmbeddedStrings.GetString(467));
                return false;
            }

            try
            {
                // Expiry and signature are checked together; ToList forces the lazy validation
                // chain once, so failures are counted and listed from the same run.
                var failures =
                    _license.Validate()
                        .ExpirationDate()
                        .And()
                        .Signature(_publicKeyProvider.GetPublicKey(EmbeddedStrings.GetString(576)))
                        .AssertValidLicense()
                        .ToList();
                if (failures.Any())
                {
                    // Each failure becomes one multi-line message: its text, then how to resolve
                    // it, with extra lines after.
                    foreach (var validationFailure in failures)
                    {
                        var failStringBuilder = new System.Text.StringBuilder();
                        failStringBuilder.AppendLine(EmbeddedStrings.GetString(599));
                        failStringBuilder.AppendLine(validationFailure.Message);
                        failStringBuilder.AppendLine(EmbeddedStrings.GetString(616));
                        failStringBuilder.AppendLine(EmbeddedStrings.GetString(619));
                        failStringBuilder.AppendLine(validationFailure.HowToResolve);
                        failStringBuilder.AppendLine(EmbeddedStrings.GetString(616));
                        failStringBuilder.AppendLine(EmbeddedStrings.GetString(616));
                        messages.Add(failStringBuilder.ToString());
                    }

                    return false;
                }
            }
            catch (System.Exception ex)
            {
                // Any other error during validation, such as a public key that cannot be read, is
                // reported as a single message and counts as not valid.
                messages.Add(string.Format(EmbeddedStrings.GetString(654), ex.Message));
                return false;
            }

            return true;
        }

    }
}

// Stand-in for Portable.Licensing: a licence is an XML document with an expiration date, product
// features and a signature; the validation chain checks expiry and the signature for real.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Org.BouncyCastle.Security;

namespace Portable.Licensing
{
    public class LicenseAttributes
    {
        private readonly XElement _element;

        internal LicenseAttributes(XElement element)
        {
            _element = element;
        }

        /// <summary>The value of the named feature, or null when the licence lacks it.</summary>
        public string Get(string key)
        {
            if (_element == null)
                return null;
            var feature = _element.Elements("Feature").FirstOrDefault(e => (string)e.Attribute("name") == key);
            return feature == null ? null : feature.Value;
        }
    }

    public class License
    {
        private readonly XElement _root;

        private License(XElement root)
        {
            _root = root;
        }

        /// <summary>Reads a licence; malformed XML throws XmlException.</summary>
        public static License Load(string xmlData)
        {
            return new License(XElement.Parse(xmlData, LoadOptions.None));
        }

        public LicenseAttributes ProductFeatures
        {
            get { return new LicenseAttributes(_root.Element("ProductFeatures")); }
        }

        /// <summary>A licence without an expiration date never expires.</summary>
        public DateTime Expiration
        {
            get
            {
                var expiration = _root.Element("Expiration");
                // This stub takes any date text that DateTime.Parse accepts; Portable.Licensing
                // writes the expiration in RFC 1123 form and reads it back in that form.
                return expiration == null ? DateTime.MaxValue : DateTime.Parse(expiration.Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            }
        }

        internal bool VerifySignature(string publicKey)
        {
            var signature = _root.Element("Signature");
            if (signature == null || string.IsNullOrEmpty(publicKey))
                return false;
            var signed = new XElement(_root);
            signed.Element("Signature").Remove();
            var signer = SignerUtilities.GetSigner("SHA256withECDSA");
            signer.Init(false, PublicKeyFactory.CreateKey(Convert.FromBase64String(publicKey)));
            var data = Encoding.UTF8.GetBytes(signed.ToString(SaveOptions.DisableFormatting));
            signer.BlockUpdate(data, 0, data.Length);
            return signer.VerifySignature(Convert.FromBase64String(signature.Value));
        }
    }
}

namespace Portable.Licensing.Validation
{
    public interface IValidationFailure
    {
        string Message { get; }
        string HowToResolve { get; }
    }

    internal class ValidationFailure : IValidationFailure
    {
        public string Message { get; set; }
        public string HowToResolve { get; set; }
    }

    public class ValidationChain
    {
        private readonly License _license;
        private readonly List<Func<License, IValidationFailure>> _checks = new List<Func<License, IValidationFailure>>();

        internal ValidationChain(License license)
        {
            _license = license;
        }

        public ValidationChain ExpirationDate()
        {
            _checks.Add(l => l.Expiration > DateTime.UtcNow ? null : new ValidationFailure
            {
                Message = "The licence expired on " + l.Expiration.ToString("d", CultureInfo.InvariantCulture) + ".",
                HowToResolve = "Ask for a licence that has not expired."
            });
            return this;
        }

        public ValidationChain And()
        {
            return this;
        }

        public ValidationChain Signature(string publicKey)
        {
            _checks.Add(l => l.VerifySignature(publicKey) ? null : new ValidationFailure
            {
                Message = "The licence signature is missing or does not match.",
                HowToResolve = "Import the licence file exactly as it was issued."
            });
            return this;
        }

        /// <summary>Runs the checks lazily and yields one failure per check that does not pass.</summary>
        public IEnumerable<IValidationFailure> AssertValidLicense()
        {
            return _checks.Select(check => check(_license)).Where(failure => failure != null);
        }
    }

    public static class LicenseValidationExtensions
    {
        public static ValidationChain Validate(this License license)
        {
            return new ValidationChain(license);
        }
    }
}

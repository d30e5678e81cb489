/*
 * Static factories for XML reader and writer settings and for Polenter type name and simple value
 * converters.
 */
using Polenter.Serialization.Advanced;
using Polenter.Serialization.Advanced.Serializing;
using Polenter.Serialization.Advanced.Xml;
using System.Globalization;
using System.Xml;

namespace garmeTro.Core.Infrastructure.Extensions
{
    static class XmlExtensions
    {
        public static XmlWriterSettings GetWriteSettings()
        {
            // Defaults to UTF-8; the overload below turns indentation on and leaves out the XML
            // declaration.
            return GetWriteSettings(System.Text.Encoding.UTF8);
        }

        public static XmlWriterSettings GetWriteSettings(System.Text.Encoding encoding)
        {
            var settings = new XmlWriterSettings();
            settings.Encoding = encoding;
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;
            return settings;
        }

        public static XmlReaderSettings GetReaderSettings()
        {
            var settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            // Comments and whitespace-only nodes are skipped, so readers built with these settings
            // never see them.
            settings.IgnoreWhitespace = true;
            return settings;
        }

        public static ITypeNameConverter CreateTypeNameConverter(bool incudeAssemblyVersion, bool includeAssemblyCulture, bool includeAssemblyPublicKeyToken)
        {
            // The three flags are passed unchanged; they choose whether the assembly version,
            // culture and public key token appear in written type names.
            return new TypeNameConverter(incudeAssemblyVersion, includeAssemblyCulture, includeAssemblyPublicKeyToken);
        }

        public static ISimpleValueConverter CreateSimpleValueConverter(CultureInfo cultureInfo, ITypeNameConverter typeNameConverter)
        {
            return new SimpleValueConverter(cultureInfo, typeNameConverter);
        }

    }

}

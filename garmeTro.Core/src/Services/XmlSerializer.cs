/*
 * Implements ISerializer on SharpSerializer XML, funnelling the text entry points into Serialize
 * and Deserialize(Stream). Each call builds a fresh SharpSerializer, so no serializer state is
 * shared between calls. Type names omit assembly version, culture and public key token, and
 * members marked XmlIgnore are skipped. A non-empty ignore list swaps the settings-based
 * constructor for a hand-assembled pipeline. After loading a root SopSetup, parent links are
 * rebuilt depth-first through every form and vob tree.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace garmeTro.Core.Services
{
    using garmeTro.Core.Entities.Sop;
    using garmeTro.Core.Entities.Sop.Nodes;
    using garmeTro.Core.Interfaces;

    using Polenter.Serialization;
    using Polenter.Serialization.Advanced;
    using Polenter.Serialization.Advanced.Xml;
    using Polenter.Serialization.Advanced.Serializing;
    using Polenter.Serialization.Advanced.Deserializing;

    public class XmlSerializer : ISerializer
    {
        public string SerializeAsText(object obj, params garmeTro.Core.Interfaces.PropertyToIgnore[] propertiesToIgnore)
        {
            // Null input yields null text rather than an XML document.
            if (obj == null) return null;

            using (var ms = new MemoryStream())
            {
                this.Serialize(obj, ms, propertiesToIgnore);
                // Writing leaves the position at the end; without rewinding, ReadToEnd would
                // return an empty string.
                ms.Seek(0, SeekOrigin.Begin);

                // StreamReader honours a byte order mark, else reads UTF-8; disposing it also
                // disposes the MemoryStream.
                using (var sr = new StreamReader(ms))
                {
                    return sr.ReadToEnd();
                }
            }
        }

        public T Deserialize<T>(string text)
        {
            // Null or empty text returns default(T), e.g. null for reference types, without
            // touching the serializer.
            if (string.IsNullOrEmpty(text)) return default(T);

            byte[] bytes = Encoding.UTF8.GetBytes(text);
            var stream = new MemoryStream(bytes);
            // The finally disposes the stream even when deserialization throws.
            try
            {
                return this.Deserialize<T>(stream);
            }
            finally
            {
                if (stream != null)
                    stream.Dispose();
            }
        }

        public T Deserialize<T>(Stream stream)
        {
            // The ignore list is empty here, so the settings-based constructor is used; the cast
            // throws if the stored root is not a T.
            SharpSerializer serializer = GetSharpSerializer();
            // Deserialize into object
            var res = (T)serializer.Deserialize(stream);
            // Only a root SopSetup gets parent links rebuilt; any other root, or a SopSetup nested
            // inside one, is returned as read.
            if (res is SopSetup)
                RestoreParent(res as SopSetup);
            return res;
        }

        public void Serialize(object obj, Stream stream, params PropertyToIgnore[] propertiesToIgnore)
        {
            var serializer = GetSharpSerializer(propertiesToIgnore);
            serializer.Serialize(obj, stream);
        }

        private void RestoreParent(SopSetup sopSetup)
        {
            foreach (var form in sopSetup.AvailableForms)
                RestoreParentForChildren(form);

            foreach (var vob in sopSetup.AvailableVobs)
                RestoreParentForChildren(vob);
        }

        private void RestoreParentForChildren(Node parentNode)
        {
            // Each child gets its parent before its subtree is visited, so recursion depth equals
            // tree depth. Example: form F holding A holding B gives A.SetParent(F), then
            // B.SetParent(A).
            foreach (var node in parentNode.Children)
            {
                node.SetParent(parentNode);
                this.RestoreParentForChildren(node);
            }
        }

        private SharpSerializer GetSharpSerializer(params PropertyToIgnore[] propertiesToIgnore)
        {
            var xmlSettings = new SharpSerializerXmlSettings();
            // With all three flags false, stored type names carry only type and assembly name, so
            // files do not depend on a specific assembly version.
            xmlSettings.IncludeAssemblyVersionInTypeName = false;
            xmlSettings.IncludeCultureInTypeName = false;
            xmlSettings.IncludePublicKeyTokenInTypeName = false;
            // Clearing first replaces the default ignore attributes, so only XmlIgnoreAttribute
            // excludes properties.
            xmlSettings.AdvancedSettings.AttributesToIgnore.Clear();
            xmlSettings.AdvancedSettings.AttributesToIgnore.Add(typeof(XmlIgnoreAttribute));

            // An explicit null in place of the params array would throw here on Length.
            if (propertiesToIgnore.Length > 0) return TranslateToSharpSerializer(xmlSettings, propertiesToIgnore);

            return new SharpSerializer(xmlSettings);
        }

        private SharpSerializer TranslateToSharpSerializer(SharpSerializerXmlSettings xmlSettings, params PropertyToIgnore[] propertiesToIgnore)
        {
            // Converters already on the settings are reused; otherwise new ones take the same
            // type-name flags and culture, so both pipelines name types alike.
            var typeNameConverter = xmlSettings.AdvancedSettings.TypeNameConverter ??
                                    new TypeNameConverter(xmlSettings.IncludeAssemblyVersionInTypeName,
                                                                                  xmlSettings.IncludeCultureInTypeName,
                                                                                  xmlSettings.IncludePublicKeyTokenInTypeName);
            var simpleValueConverter = xmlSettings.AdvancedSettings.SimpleValueConverter ??
                                                      new SimpleValueConverter(xmlSettings.Culture,
                                                                               typeNameConverter);

            var xmlWriterSettings = new System.Xml.XmlWriterSettings
            {
                Encoding = xmlSettings.Encoding,
                OmitXmlDeclaration = false,
                NewLineOnAttributes = true,
                Indent = true
            };
            var xmlReaderSettings = new System.Xml.XmlReaderSettings();
            var xmlReader = new DefaultXmlReader(typeNameConverter, simpleValueConverter, xmlReaderSettings);
            var defaultXmlWriter = new DefaultXmlWriter(typeNameConverter, simpleValueConverter, xmlWriterSettings);
            // The ignore list reaches the output only through this property serializer wrapping
            // the default writer.
            var specialXmlPropertySerializer = new SpecialXmlPropertySerializer(defaultXmlWriter, propertiesToIgnore);

            var defaultPropertyDeserializer = new XmlPropertyDeserializer(xmlReader);
            // This constructor receives no settings object, so the root name and the
            // XmlIgnoreAttribute rule are copied onto it by hand below.
            var sharpSerializer = new SharpSerializer(specialXmlPropertySerializer, defaultPropertyDeserializer);
            sharpSerializer.RootName = xmlSettings.AdvancedSettings.RootName;
            sharpSerializer.PropertyProvider.AttributesToIgnore.Clear();
            sharpSerializer.PropertyProvider.AttributesToIgnore.Add(typeof(XmlIgnoreAttribute));

            return sharpSerializer;
        }
    }
}

// Stand-in for SharpSerializer (Polenter.Serialization): the serializer, its XML settings and the
// attribute that keeps a property out of the output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Polenter.Serialization.Advanced;
using Polenter.Serialization.Advanced.Deserializing;
using Polenter.Serialization.Advanced.Serializing;
using Polenter.Serialization.Advanced.Xml;
using Polenter.Serialization.Core;

namespace Polenter.Serialization
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ExcludeFromSerializationAttribute : Attribute
    {
    }

    public class AdvancedSharpSerializerXmlSettings
    {
        public AdvancedSharpSerializerXmlSettings()
        {
            // SharpSerializer's own settings start this list with its
            // ExcludeFromSerializationAttribute; this stub starts it with XmlIgnoreAttribute
            // instead.
            AttributesToIgnore = new List<Type> { typeof(XmlIgnoreAttribute) };
            RootName = "Root";
        }

        public IList<Type> AttributesToIgnore { get; private set; }
        public ITypeNameConverter TypeNameConverter { get; set; }
        public ISimpleValueConverter SimpleValueConverter { get; set; }
        public string RootName { get; set; }
    }

    public class SharpSerializerXmlSettings
    {
        public SharpSerializerXmlSettings()
        {
            AdvancedSettings = new AdvancedSharpSerializerXmlSettings();
            Encoding = Encoding.UTF8;
            Culture = CultureInfo.InvariantCulture;
            IncludeAssemblyVersionInTypeName = true;
            IncludeCultureInTypeName = true;
            IncludePublicKeyTokenInTypeName = true;
        }

        public AdvancedSharpSerializerXmlSettings AdvancedSettings { get; private set; }
        public Encoding Encoding { get; set; }
        public CultureInfo Culture { get; set; }
        public bool IncludeAssemblyVersionInTypeName { get; set; }
        public bool IncludeCultureInTypeName { get; set; }
        public bool IncludePublicKeyTokenInTypeName { get; set; }
    }

    public class SharpSerializer
    {
        private readonly IPropertySerializer _serializer;
        private readonly IPropertyDeserializer _deserializer;

        public SharpSerializer(SharpSerializerXmlSettings settings)
        {
            var advanced = settings.AdvancedSettings;
            var typeNames = advanced.TypeNameConverter ?? new TypeNameConverter(settings.IncludeAssemblyVersionInTypeName,
                settings.IncludeCultureInTypeName, settings.IncludePublicKeyTokenInTypeName);
            var values = advanced.SimpleValueConverter ?? new SimpleValueConverter(settings.Culture, typeNames);
            var writerSettings = new XmlWriterSettings { Encoding = settings.Encoding, Indent = true };
            _serializer = new XmlPropertySerializer(new DefaultXmlWriter(typeNames, values, writerSettings));
            _deserializer = new XmlPropertyDeserializer(new DefaultXmlReader(typeNames, values, new XmlReaderSettings()));
            PropertyProvider = new PropertyProvider();
            PropertyProvider.AttributesToIgnore.Clear();
            foreach (var attribute in advanced.AttributesToIgnore)
                PropertyProvider.AttributesToIgnore.Add(attribute);
            RootName = advanced.RootName;
        }

        public SharpSerializer(IPropertySerializer serializer, IPropertyDeserializer deserializer)
        {
            _serializer = serializer;
            _deserializer = deserializer;
            PropertyProvider = new PropertyProvider();
            RootName = "Root";
        }

        public string RootName { get; set; }

        public PropertyProvider PropertyProvider { get; private set; }

        public void Serialize(object data, Stream stream)
        {
            var property = new PropertyFactory(PropertyProvider).CreateProperty(RootName, data);
            _serializer.Open(stream);
            _serializer.Serialize(property);
            _serializer.Close();
        }

        public object Deserialize(Stream stream)
        {
            return new ObjectFactory().CreateObject(_deserializer.Deserialize(stream), typeof(object));
        }
    }
}

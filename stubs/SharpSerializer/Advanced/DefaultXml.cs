// Stand-in for SharpSerializer (Polenter.Serialization.Advanced): the XML writer and reader that the
// property serializer and deserializer work through.
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Polenter.Serialization.Advanced.Serializing;
using Polenter.Serialization.Advanced.Xml;

namespace Polenter.Serialization.Advanced.Xml
{
    public interface IXmlWriter
    {
        void Open(Stream stream);
        void WriteStartElement(string elementId);
        void WriteEndElement();
        void WriteAttribute(string attributeId, string text);
        void WriteAttribute(string attributeId, Type type);
        void WriteAttribute(string attributeId, object value);
        void Close();
    }

    public interface IXmlReader
    {
        XElement Open(Stream stream);
        Type ReadType(XElement element, string attributeId);
        object ReadValue(XElement element, string attributeId, Type type);
    }
}

namespace Polenter.Serialization.Advanced
{
    public class DefaultXmlWriter : IXmlWriter
    {
        private readonly ITypeNameConverter _typeNameConverter;
        private readonly ISimpleValueConverter _valueConverter;
        private readonly XmlWriterSettings _settings;
        private XmlWriter _writer;

        public DefaultXmlWriter(ITypeNameConverter typeNameConverter, ISimpleValueConverter valueConverter, XmlWriterSettings settings)
        {
            _typeNameConverter = typeNameConverter;
            _valueConverter = valueConverter;
            _settings = settings;
        }

        public void Open(Stream stream)
        {
            var settings = _settings.Clone();
            settings.CloseOutput = false;
            _writer = XmlWriter.Create(stream, settings);
            _writer.WriteStartDocument(true);
        }

        public void WriteStartElement(string elementId) { _writer.WriteStartElement(elementId); }

        public void WriteEndElement() { _writer.WriteEndElement(); }

        public void WriteAttribute(string attributeId, string text)
        {
            if (text != null) _writer.WriteAttributeString(attributeId, text);
        }

        public void WriteAttribute(string attributeId, Type type)
        {
            if (type != null) WriteAttribute(attributeId, _typeNameConverter.ConvertToTypeName(type));
        }

        public void WriteAttribute(string attributeId, object value)
        {
            if (value != null) WriteAttribute(attributeId, _valueConverter.ConvertToString(value));
        }

        public void Close()
        {
            _writer.WriteEndDocument();
            _writer.Flush();
            _writer.Close();
        }
    }

    public class DefaultXmlReader : IXmlReader
    {
        private readonly ITypeNameConverter _typeNameConverter;
        private readonly ISimpleValueConverter _valueConverter;
        private readonly XmlReaderSettings _settings;

        public DefaultXmlReader(ITypeNameConverter typeNameConverter, ISimpleValueConverter valueConverter, XmlReaderSettings settings)
        {
            _typeNameConverter = typeNameConverter;
            _valueConverter = valueConverter;
            _settings = settings;
        }

        public XElement Open(Stream stream)
        {
            using (var reader = XmlReader.Create(stream, _settings))
                return XDocument.Load(reader).Root;
        }

        public Type ReadType(XElement element, string attributeId)
        {
            var attribute = element.Attribute(attributeId);
            return attribute == null ? null : _typeNameConverter.ConvertToType(attribute.Value);
        }

        public object ReadValue(XElement element, string attributeId, Type type)
        {
            var attribute = element.Attribute(attributeId);
            return attribute == null ? null : _valueConverter.ConvertFromString(attribute.Value, type);
        }
    }
}

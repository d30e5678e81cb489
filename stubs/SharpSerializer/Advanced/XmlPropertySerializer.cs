// Stand-in for SharpSerializer (Polenter.Serialization.Advanced): writes and reads a property tree as XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Polenter.Serialization.Advanced.Deserializing;
using Polenter.Serialization.Advanced.Serializing;
using Polenter.Serialization.Advanced.Xml;
using Polenter.Serialization.Core;

namespace Polenter.Serialization.Advanced.Serializing
{
    public interface IPropertySerializer
    {
        void Open(Stream stream);
        void Serialize(Property property);
        void Close();
    }
}

namespace Polenter.Serialization.Advanced.Deserializing
{
    public interface IPropertyDeserializer
    {
        Property Deserialize(Stream stream);
    }
}

namespace Polenter.Serialization.Advanced
{
    public class XmlPropertySerializer : IPropertySerializer
    {
        private readonly IXmlWriter _writer;

        public XmlPropertySerializer(IXmlWriter writer)
        {
            _writer = writer;
        }

        public void Open(Stream stream) { _writer.Open(stream); }

        public void Serialize(Property property) { SerializeCore(property); }

        public void Close() { _writer.Close(); }

        protected virtual void SerializeCore(Property property)
        {
            var reference = property as ReferenceProperty;
            var complex = property as ComplexProperty;
            _writer.WriteStartElement(reference != null ? "Reference" : property is NullProperty ? "Null" : property is SimpleProperty ? "Simple"
                : property is DictionaryProperty ? "Dictionary" : property is CollectionProperty ? "Collection" : "Complex");
            _writer.WriteAttribute("name", property.Name);
            if (reference != null)
                _writer.WriteAttribute("id", (object)reference.Reference.ReferenceId);
            var simple = property as SimpleProperty;
            if (simple != null)
            {
                if (simple.Type != typeof(string))
                    _writer.WriteAttribute("type", simple.Type);
                _writer.WriteAttribute("value", simple.Value);
            }
            if (complex != null)
            {
                _writer.WriteAttribute("type", complex.Type);
                if (complex.ReferenceId != 0)
                    _writer.WriteAttribute("id", (object)complex.ReferenceId);
                _writer.WriteStartElement("Properties");
                foreach (var child in complex.Properties)
                    SerializeCore(child);
                _writer.WriteEndElement();
                var collection = complex as CollectionProperty;
                var dictionary = complex as DictionaryProperty;
                if (collection != null || dictionary != null)
                {
                    _writer.WriteStartElement("Items");
                    if (collection != null)
                        foreach (var item in collection.Items)
                            SerializeCore(item);
                    if (dictionary != null)
                        foreach (var item in dictionary.Items)
                        {
                            _writer.WriteStartElement("Item");
                            SerializeCore(item.Key);
                            SerializeCore(item.Value);
                            _writer.WriteEndElement();
                        }
                    _writer.WriteEndElement();
                }
            }
            _writer.WriteEndElement();
        }
    }

    public class XmlPropertyDeserializer : IPropertyDeserializer
    {
        private readonly IXmlReader _reader;

        public XmlPropertyDeserializer(IXmlReader reader)
        {
            _reader = reader;
        }

        public Property Deserialize(Stream stream)
        {
            return Read(_reader.Open(stream));
        }

        private Property Read(XElement element)
        {
            var name = (string)element.Attribute("name");
            var id = (int?)element.Attribute("id") ?? 0;
            switch (element.Name.LocalName)
            {
                case "Null":
                    return new NullProperty { Name = name };
                case "Reference":
                    return new ReferenceProperty { Name = name, ReferenceId = id };
                case "Simple":
                    var type = _reader.ReadType(element, "type") ?? typeof(string);
                    return new SimpleProperty { Name = name, Type = type, Value = _reader.ReadValue(element, "value", type) };
            }
            ComplexProperty result;
            var items = element.Element("Items");
            if (element.Name.LocalName == "Collection")
            {
                var collection = new CollectionProperty();
                collection.Items.AddRange(items.Elements().Select(Read));
                result = collection;
            }
            else if (element.Name.LocalName == "Dictionary")
            {
                var dictionary = new DictionaryProperty();
                foreach (var item in items.Elements())
                {
                    var pair = item.Elements().Select(Read).ToList();
                    dictionary.Items.Add(new KeyValuePair<Property, Property>(pair[0], pair[1]));
                }
                result = dictionary;
            }
            else
            {
                result = new ComplexProperty();
            }
            result.Name = name;
            result.Type = _reader.ReadType(element, "type");
            result.ReferenceId = id;
            foreach (var child in element.Element("Properties").Elements().Select(Read))
            {
                child.Parent = result;
                result.Properties.Add(child);
            }
            return result;
        }
    }
}

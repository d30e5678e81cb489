/*
 * A Dictionary that XmlSerializer can write and read. Each entry is written as an item element
 * holding the serialized key followed by the serialized value, with one XmlSerializer per type
 * argument.
 */
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using System.Collections.Generic;

namespace garmeTro.Core.Entities.Sop.Serialization
{
    public class SerializeableDictionary<TKey, TValue>
        : Dictionary<TKey, TValue>, IXmlSerializable
    {
        /// <summary>
        /// Schema.
        /// </summary>
        /// <returns>Nothing.</returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Read Xml.
        /// </summary>
        /// <param name="reader">XmlReader.</param>
        public void ReadXml(XmlReader reader)
        {
            var keySerializer = new XmlSerializer(typeof(TKey));
            var valueSerializer = new XmlSerializer(typeof(TValue));

            // The flag is read once before advancing, because after Read it describes the next
            // node; an empty wrapper has no end tag to consume.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
                return;

            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");

                var key = (TKey)keySerializer.Deserialize(reader);
                var value = (TValue)valueSerializer.Deserialize(reader);

                // Add throws ArgumentException on a duplicate key in the input.
                this.Add(key, value);

                reader.ReadEndElement();
                // Moves past whitespace so the loop test sees either the next item or the
                // wrapper's end element.
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Write Xml.
        /// </summary>
        /// <param name="writer">XmlWriter.</param>
        public void WriteXml(XmlWriter writer)
        {
            // The wrapper element is written by the caller, as IXmlSerializable expects, so only
            // item elements are written here.
            var keySerializer = new XmlSerializer(typeof(TKey));
            var valueSerializer = new XmlSerializer(typeof(TValue));

            foreach (TKey key in this.Keys)
            {
                writer.WriteStartElement("item");

                keySerializer.Serialize(writer, key);

                TValue value = this[key];

                valueSerializer.Serialize(writer, value);
                writer.WriteEndElement();
            }
        }
    }
}

// Stand-in for the dox42 CustomDataSourceKit's parser remote control: writes a data source's
// command string, <parser name=".." type=".."><element>value</element>...</parser>, and reads the
// element values back.
using System;
using System.Linq;
using System.Xml.Linq;

namespace dox42.CustomDataSourceKit.RemoteController
{
    public class ParserRC
    {
        private XElement _building;

        internal ParserRC(string commandString)
        {
            CommandString = commandString ?? string.Empty;
        }

        public string CommandString { get; private set; }

        public void createCommandStringStart(string dataSourceName, Type parserType)
        {
            _building = new XElement("parser",
                new XAttribute("name", dataSourceName ?? string.Empty),
                new XAttribute("type", parserType.FullName + ", " + parserType.Assembly.GetName().Name));
        }

        /// <summary>Adds an element; an optional one with an empty value is left out.</summary>
        public void insertElementValue(string elementName, string value, bool optional)
        {
            if (_building == null)
                throw new InvalidOperationException("createCommandStringStart was not called.");
            if (optional && string.IsNullOrEmpty(value))
                return;
            _building.Add(new XElement(elementName, value ?? string.Empty));
        }

        public void createCommandStringEnd()
        {
            if (_building == null)
                throw new InvalidOperationException("createCommandStringStart was not called.");
            CommandString = _building.ToString(SaveOptions.DisableFormatting);
            _building = null;
        }

        /// <summary>The element's value; a missing element gives an empty string when optional, else throws.</summary>
        public string getElementValue(string elementName, bool optional)
        {
            var element = XElement.Parse(CommandString).Elements(elementName).FirstOrDefault();
            if (element != null)
                return element.Value;
            if (optional)
                return string.Empty;
            throw new ArgumentException("The command string has no element " + elementName + ".");
        }
    }
}

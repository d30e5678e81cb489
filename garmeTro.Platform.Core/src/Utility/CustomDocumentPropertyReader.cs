using System;
using System.Linq;
using System.Xml.Linq;

namespace garmeTro.Platform.Core.Utility
{
    /// <summary>
    /// Reader for OpenXml it reads OpenXml content files and allows access for metadata by passed property names.
    /// </summary>
    public class CustomDocumentPropertyReader
    {
        private readonly XDocument _doc;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomDocumentPropertyReader"/> class.
        /// </summary>
        /// <param name="contents">The contents.</param>
        /// <exception cref="System.ArgumentNullException">contents</exception>
        public CustomDocumentPropertyReader(string contents)
        {
            // Empty or whitespace contents throw ArgumentNullException, not ArgumentException;
            // malformed XML throws from XDocument.Parse.
            if (string.IsNullOrWhiteSpace(contents)) throw new ArgumentNullException("contents");

            _doc = XDocument.Parse(contents);
        }

        /// <summary>Gets the property value.</summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns></returns>
        public string GetPropertyValue(string propertyName)
        {
            string result = null;
            // Matching uses local names only, so any namespace prefix is ignored; the first
            // matching property in document order wins.
            XElement property = _doc.Descendants().Where(d => d.Name.LocalName == "property" && d.Attributes().Any(a => a.Name.LocalName == "name" && a.Value == propertyName)).FirstOrDefault();
            if (property != null)
            {
                XAttribute attr = property.Attributes().FirstOrDefault(a => a.Name.LocalName == "name");
                if (attr != null)
                {
                    // Repeats the match from the query, so a property found above always passes.
                    if (attr.Value == propertyName)
                    {
                        // The value is taken from the first child node and cast to XElement; a
                        // property whose first child is text or a comment throws, and one with no
                        // child throws a NullReferenceException.
                        result = ((XElement)property.FirstNode).Value;
                    }
                }
            }
            // Null means no property with that name exists.
            return result;
        }
    }
}

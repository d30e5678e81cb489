// Stand-in for SharpSerializer (Polenter.Serialization.Advanced): picks the properties of a type
// that are written: public, readable and writable (or read-only lists, which are filled on reading),
// not indexed, and not marked by an ignored attribute.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace Polenter.Serialization.Advanced
{
    public class PropertyProvider
    {
        private readonly IList<Type> _attributesToIgnore = new List<Type> { typeof(XmlIgnoreAttribute) };

        public IList<Type> AttributesToIgnore
        {
            get { return _attributesToIgnore; }
        }

        public IEnumerable<PropertyInfo> GetProperties(Type type)
        {
            // Attributes count where the property is declared, so an override without one is written.
            return type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .Where(p => p.GetSetMethod() != null || (typeof(System.Collections.IList).IsAssignableFrom(p.PropertyType) && !p.PropertyType.IsArray))
                .Where(p => !p.IsDefined(typeof(ExcludeFromSerializationAttribute), false))
                .Where(p => !_attributesToIgnore.Any(a => p.IsDefined(a, false)));
        }
    }
}

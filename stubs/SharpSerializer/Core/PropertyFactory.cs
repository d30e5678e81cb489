// Stand-in for SharpSerializer (Polenter.Serialization): turns an object graph into a property tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Polenter.Serialization.Advanced;

namespace Polenter.Serialization.Core
{
    public class PropertyFactory
    {
        private readonly PropertyProvider _provider;
        private readonly Dictionary<object, ComplexProperty> _seen = new Dictionary<object, ComplexProperty>(new IdentityComparer());
        private int _nextReferenceId;

        public PropertyFactory(PropertyProvider provider)
        {
            _provider = provider;
        }

        public Property CreateProperty(string name, object value)
        {
            if (value == null)
                return new NullProperty { Name = name };
            var type = value.GetType();
            if (SimpleValueConverter.IsSimple(type))
                return new SimpleProperty { Name = name, Type = type, Value = value };

            ComplexProperty known;
            if (_seen.TryGetValue(value, out known))
            {
                if (known.ReferenceId == 0)
                    known.ReferenceId = ++_nextReferenceId;
                return new ReferenceProperty { Name = name, Type = type, Reference = known };
            }

            ComplexProperty result;
            if (value is IDictionary)
            {
                var dictionary = new DictionaryProperty();
                foreach (DictionaryEntry entry in (IDictionary)value)
                    dictionary.Items.Add(new KeyValuePair<Property, Property>(CreateProperty(null, entry.Key), CreateProperty(null, entry.Value)));
                result = dictionary;
            }
            else if (value is IList)
            {
                // Arrays fall into this list case, so a multi-dimensional array becomes one flat
                // CollectionProperty here; SharpSerializer itself writes arrays as their own
                // single- and multi-dimensional array properties.
                var collection = new CollectionProperty();
                foreach (var item in (IList)value)
                    collection.Items.Add(CreateProperty(null, item));
                result = collection;
            }
            else
            {
                result = new ComplexProperty();
            }
            result.Name = name;
            result.Type = type;
            result.Target = value;
            _seen[value] = result;
            if (!type.IsArray)
            {
                // Properties holding null are not written, so a read object keeps its default there.
                foreach (var info in _provider.GetProperties(type))
                {
                    var propertyValue = info.GetValue(value, null);
                    if (propertyValue == null)
                        continue;
                    var child = CreateProperty(info.Name, propertyValue);
                    child.Parent = result;
                    result.Properties.Add(child);
                }
            }
            return result;
        }

        private sealed class IdentityComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object obj) { return RuntimeHelpers.GetHashCode(obj); }
        }
    }
}

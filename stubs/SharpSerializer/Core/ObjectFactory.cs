// Stand-in for SharpSerializer (Polenter.Serialization): builds the object graph from a property tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Polenter.Serialization.Core
{
    public class ObjectFactory
    {
        private readonly Dictionary<int, object> _references = new Dictionary<int, object>();

        public object CreateObject(Property property, Type declaredType)
        {
            if (property is NullProperty)
                return null;
            var simple = property as SimpleProperty;
            if (simple != null)
                return simple.Value;
            var reference = property as ReferenceProperty;
            if (reference != null)
                return _references[reference.ReferenceId];

            var complex = (ComplexProperty)property;
            var type = complex.Type ?? declaredType;
            var collection = complex as CollectionProperty;
            // In this stub, arrays arrive as collection properties and are always rebuilt with one
            // dimension; SharpSerializer has its own properties for single- and multi-dimensional
            // arrays.
            if (type.IsArray)
            {
                var elementType = type.GetElementType();
                var array = Array.CreateInstance(elementType, collection.Items.Count);
                Remember(complex, array);
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(CreateObject(collection.Items[i], elementType), i);
                return array;
            }

            // Passing true lets this stub build types whose parameterless constructor is not
            // public; SharpSerializer requires a public parameterless constructor.
            var result = Activator.CreateInstance(type, true);
            Remember(complex, result);
            FillProperties(result, complex);
            if (collection != null)
            {
                var list = (IList)result;
                var itemType = ItemType(type, 0);
                foreach (var item in collection.Items)
                    list.Add(CreateObject(item, itemType));
            }
            var dictionary = complex as DictionaryProperty;
            if (dictionary != null)
            {
                var target = (IDictionary)result;
                foreach (var item in dictionary.Items)
                    target.Add(CreateObject(item.Key, ItemType(type, 0)), CreateObject(item.Value, ItemType(type, 1)));
            }
            return result;
        }

        private void Remember(ComplexProperty property, object value)
        {
            if (property.ReferenceId != 0)
                _references[property.ReferenceId] = value;
        }

        private void FillProperties(object target, ComplexProperty complex)
        {
            foreach (var property in complex.Properties)
            {
                var info = target.GetType().GetProperty(property.Name);
                if (info == null)
                    continue;
                if (info.GetSetMethod() != null)
                {
                    info.SetValue(target, CreateObject(property, info.PropertyType), null);
                    continue;
                }
                // A read-only list is filled in place.
                var items = property as CollectionProperty;
                var list = info.GetValue(target, null) as IList;
                if (items == null || list == null)
                    continue;
                Remember(items, list);
                foreach (var item in items.Items)
                    list.Add(CreateObject(item, ItemType(list.GetType(), 0)));
            }
        }

        private static Type ItemType(Type collectionType, int argument)
        {
            var generic = collectionType.GetInterfaces().Concat(new[] { collectionType })
                .FirstOrDefault(i => i.IsGenericType && (i.GetGenericTypeDefinition() == typeof(IDictionary<,>) || i.GetGenericTypeDefinition() == typeof(IList<>)));
            return generic != null ? generic.GetGenericArguments()[argument] : typeof(object);
        }
    }
}

// Stand-in for SharpSerializer (Polenter.Serialization): the intermediate tree of properties that
// an object graph is turned into before it is written, and read back into before objects are built.
using System;
using System.Collections.Generic;

namespace Polenter.Serialization.Core
{
    public abstract class Property
    {
        public string Name { get; set; }
        public Type Type { get; set; }
        /// <summary>The complex property whose object owns this property; null for the root and for items.</summary>
        public ComplexProperty Parent { get; set; }
    }

    public sealed class NullProperty : Property
    {
    }

    public sealed class SimpleProperty : Property
    {
        public object Value { get; set; }
    }

    public class ComplexProperty : Property
    {
        public readonly List<Property> Properties = new List<Property>();
        /// <summary>Set when the same object is met again, so the later places refer to this one.</summary>
        public int ReferenceId { get; set; }
        public object Target { get; set; }
    }

    public sealed class CollectionProperty : ComplexProperty
    {
        public readonly List<Property> Items = new List<Property>();
    }

    public sealed class DictionaryProperty : ComplexProperty
    {
        public readonly List<KeyValuePair<Property, Property>> Items = new List<KeyValuePair<Property, Property>>();
    }

    public sealed class ReferenceProperty : Property
    {
        public ComplexProperty Reference { get; set; }
        public int ReferenceId { get; set; }
    }
}

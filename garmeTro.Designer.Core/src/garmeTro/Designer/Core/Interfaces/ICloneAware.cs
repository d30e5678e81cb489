/*
 * Contract for objects that work with a serializer to be cloned: they supply serialization hints
 * and property values, and restore their properties from a property bag.
 */
using System.Collections.Generic;
using garmeTro.Core.Interfaces;

namespace garmeTro.Designer.Core.Interfaces
{
    public interface ICloneAware
    {
        Dictionary<string, string> GetSerializationHints(ISerializer serializer);
        Dictionary<string, object> GetSerializedProperties(ISerializer serializer);
        void SetSerializedProperties(IPropertyBag propertyValues, ISerializer serializer);
    }
}

/*
 * Contract for read-only access to values looked up by string key.
 */
using garmeTro.Core.Interfaces;

namespace garmeTro.Designer.Core.Interfaces
{
    public interface IPropertyBag
    {
        object this[string key] { get;}
    }
}

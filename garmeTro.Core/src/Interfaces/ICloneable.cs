/*
 * Cloning contract whose generic method lets the caller name the result type.
 */
namespace garmeTro.Core.Interfaces
{
    public interface ICloneable
    {
        T Clone<T>();
    }
}

/*
 * Contract for making a deep copy of a reference-type object.
 */
namespace App2
{
    public interface ISerializableCopier
    {
        T DeepCopy<T>(T source) where T : class;
    }
}

/*
 * Contract for turning objects into streams or text and back; serializing accepts PropertyToIgnore
 * entries to skip.
 */
using System.IO;
using garmeTro.Core.Entities.Sop;

namespace garmeTro.Core.Interfaces
{
    public interface ISerializer
    {
        T Deserialize<T>(Stream stream);

        T Deserialize<T>(string text);

        void Serialize(object obj, Stream stream, params PropertyToIgnore[] propertiesToIgnore);

        string SerializeAsText(object obj, params PropertyToIgnore[] propertiesToIgnore);
    }
}

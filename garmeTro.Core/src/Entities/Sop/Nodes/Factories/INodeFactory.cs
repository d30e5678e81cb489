/*
 * Factory contracts producing Node instances; the generic form narrows CreateInstance to return T.
 */
namespace garmeTro.Core.Entities.Sop.Nodes.Factories
{
    public interface INodeFactory
    {
        Node CreateInstance();
    }

    public interface INodeFactory<T> : INodeFactory where T : Node
    {
        new T CreateInstance();
    }
}

using App2;
using garmeTro.Core.Interfaces;

namespace garmeTro.Designer.Core.ViewModels.MindMap.Source
{
    /// <summary>
    /// Makes the source of one mind-map document; its node view models are built by the node view
    /// model factory registry and copies of nodes by the serializer.
    /// </summary>
    public class MindMapSourceFactory : IMindMapSourceFactory
    {
        private readonly FactoryRegistryBase _registry;
        private readonly ISerializer _serializer;

        public MindMapSourceFactory(FactoryRegistryBase registry, ISerializer serializer)
        {
            _registry = registry;
            _serializer = serializer;
        }

        public IMindmapSource CreateInstance(IUndoRedoService undoRedoService)
        {
            return new MindmapSource(undoRedoService, _registry, _serializer);
        }
    }
}

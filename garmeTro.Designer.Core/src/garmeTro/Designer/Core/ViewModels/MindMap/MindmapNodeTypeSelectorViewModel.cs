using System;
using App2;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Entities.Sop.Nodes.Factories;

namespace garmeTro.Designer.Core.ViewModels.MindMap
{
    /// <summary>
    /// Node type selector of a mind map: the chosen node type is made by the model's node factory
    /// (a new id) and wrapped in its view model by the node view model factory registry.
    /// </summary>
    public class MindmapNodeTypeSelectorViewModel : NodeTypeSelectorViewModel
    {
        private readonly FactoryRegistryBase _registry;

        public MindmapNodeTypeSelectorViewModel(FactoryRegistryBase registry)
        {
            _registry = registry;
        }

        /// <summary>
        /// The node the selector was last opened for.
        /// </summary>
        internal IMindMapNodeViewModelBase Parent
        {
            get { return ParentNode; }
        }

        protected override MindMapNodeViewModelBase CreateSelectedNodeType(Type nodeType)
        {
            var factory = (INodeFactory)Activator.CreateInstance(typeof(NodeFactory<>).MakeGenericType(nodeType), string.Empty);
            return (MindMapNodeViewModelBase)_registry.CreateNodeViewModel(factory.CreateInstance());
        }
    }
}

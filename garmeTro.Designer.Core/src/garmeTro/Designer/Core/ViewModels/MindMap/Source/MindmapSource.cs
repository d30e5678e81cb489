using System.Collections.Generic;
using System.Linq;
using App2;
using garmeTro.Core.Interfaces;
using garmeTro.Designer.Core.ViewModels.MindMap.Enums;

namespace garmeTro.Designer.Core.ViewModels.MindMap.Source
{
    /// <summary>
    /// The nodes and links of one mind map. Every node placed in the map gets the map's undo
    /// service and graph modifier; a node type chosen in the node type selector is added under the
    /// node the selector was opened for, as one undoable step.
    /// </summary>
    public class MindmapSource : IMindmapSource
    {
        private readonly List<MindMapNodeViewModelBase> _mainIdeas = new List<MindMapNodeViewModelBase>();
        private readonly Dictionary<INodeViewModel, MindmapLinkViewModel> _links = new Dictionary<INodeViewModel, MindmapLinkViewModel>();
        private readonly IUndoRedoService _undoRedoService;
        private readonly GraphModifier _graphModifier;
        private readonly MindmapNodeTypeSelectorViewModel _nodeTypeSelector;

        public MindmapSource(IUndoRedoService undoRedoService, FactoryRegistryBase registry, ISerializer serializer)
        {
            _undoRedoService = undoRedoService;
            _graphModifier = new GraphModifier(this, registry, serializer);
            _nodeTypeSelector = new MindmapNodeTypeSelectorViewModel(registry);
            _nodeTypeSelector.NodeTypeSelected += OnNodeTypeSelected;
        }

        public void AddMainIdea(MindMapNodeViewModelBase mainIdea, Point position)
        {
            mainIdea.Position = position;
            _mainIdeas.Add(mainIdea);
            Attach(mainIdea);
        }

        public IEnumerable<MindMapNodeViewModelBase> Nodes
        {
            get { return _mainIdeas.SelectMany(m => new[] { m }.Concat(m.GetDescendants().OfType<MindMapNodeViewModelBase>())); }
        }

        /// <summary>
        /// One link from each node's parent to the node; a link is kept while its node is in the
        /// map and follows the node to a new parent.
        /// </summary>
        public IEnumerable<ILinkViewModel> Links
        {
            get
            {
                var nodes = Nodes.Where(n => n.ParentViewModel != null).ToList();
                foreach (var gone in _links.Keys.Except(nodes).ToList())
                {
                    _links[gone].Source = null;
                    _links.Remove(gone);
                }
                foreach (var node in nodes)
                {
                    MindmapLinkViewModel link;
                    if (!_links.TryGetValue(node, out link))
                        _links[node] = link = new MindmapLinkViewModel { Target = node };
                    link.Source = node.ParentViewModel;
                }
                return nodes.Select(n => (ILinkViewModel)_links[n]).ToList();
            }
        }

        public void Clear()
        {
            _mainIdeas.Clear();
            foreach (var link in _links.Values)
                link.Source = null;
            _links.Clear();
        }

        public NodeTypeSelectorViewModel NodeTypeSelector
        {
            get { return _nodeTypeSelector; }
        }

        /// <summary>
        /// Hands the node and its descendants the map's undo service and graph modifier and marks
        /// their depth in the map.
        /// </summary>
        internal void Attach(INodeViewModel node)
        {
            foreach (var item in new[] { node }.Concat(node.GetDescendants()).OfType<MindMapNodeViewModelBase>())
            {
                item.UndoRedoService = _undoRedoService;
                item.GraphModifier = _graphModifier;
                var depth = item.GetParentViewModels().Count();
                item.ShapeType = depth == 0 ? MindmapItemType.Root : depth == 1 ? MindmapItemType.FirstLevelItem : MindmapItemType.SubItem;
            }
        }

        private void OnNodeTypeSelected(object sender, NodeTypeSelectionEventArgs e)
        {
            _undoRedoService.ExecuteCommand(_graphModifier.AddToParent(_nodeTypeSelector.Parent, e.NodeViewModel), null);
            e.NodeViewModel.OnCreated();
        }
    }
}

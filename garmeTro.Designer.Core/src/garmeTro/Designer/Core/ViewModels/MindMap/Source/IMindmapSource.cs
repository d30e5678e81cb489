/*
 * Holds the mindmap nodes, adds a main idea at a point, clears them, and exposes the node type
 * selector.
 */
using System.Collections.Generic;
using App2;

namespace garmeTro.Designer.Core.ViewModels.MindMap.Source
{
    public interface IMindmapSource
    {
        void AddMainIdea(MindMapNodeViewModelBase mainIdea, Point position);
        IEnumerable<MindMapNodeViewModelBase> Nodes { get; }
        void Clear();
        NodeTypeSelectorViewModel NodeTypeSelector { get; }
    }

}

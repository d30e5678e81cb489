/*
 * Extends the node view model contract with an undo/redo service, a graph modifier for structural
 * edits, a creation callback, and checks for adding children and dragging.
 */
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.ViewModels.MindMap.Source;
using App2;

namespace garmeTro.Designer.Core.ViewModels.MindMap
{
    public interface IMindMapNodeViewModelBase : INodeViewModel
    {
        IUndoRedoService UndoRedoService { get; set; }
        void OnCreated();
        IGraphModifier GraphModifier { get; }
        bool CanAddChildren();
        bool CanDrag { get; }
    }
}

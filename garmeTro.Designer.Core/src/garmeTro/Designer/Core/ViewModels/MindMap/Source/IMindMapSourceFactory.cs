/*
 * Builds an IMindmapSource bound to the given undo/redo service.
 */
using App2;

namespace garmeTro.Designer.Core.ViewModels.MindMap.Source
{
    public interface IMindMapSourceFactory
    {
        IMindmapSource CreateInstance(IUndoRedoService undoRedoService);
    }
}

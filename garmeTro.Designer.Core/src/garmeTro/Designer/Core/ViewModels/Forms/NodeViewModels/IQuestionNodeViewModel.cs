/*
 * Contract for a question node view model in the mind map that exposes an undo/redo service, its
 * observation and a replaceable field type view model.
 */
using App2;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.ViewModels.Forms.FieldTypes;
using garmeTro.Designer.Core.ViewModels.MindMap;

namespace garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels
{
    public interface IQuestionNodeViewModel: INodeStateTracker, IMindMapNodeViewModelBase
    {   
        Observation Observation { get; }

        IFieldTypeViewModel FieldType { get; set; }
    }
}

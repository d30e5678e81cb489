/*
 * Contract for the view model of a question's field type: it holds the current field type, reports
 * property descriptions, creates an undoable init command, and answers whether nodes may be added,
 * deleted, copied or given children.
 */
using App2;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;
using garmeTro.Designer.Core.ViewModels.MindMap;

namespace garmeTro.Designer.Core.ViewModels.Forms.FieldTypes
{
    public interface IFieldTypeViewModel: IPropertyDescriptionSource
    {
        FieldTypeBase Current { get; set; }

        bool AllowsQuestionsAsChildren { get; }

        void OnCreated();

        IUndoableCommand CreateInitCommand();

        bool CanAdd(MindMapNodeViewModelBase droppedNode, bool copy, int index);

        bool CanDelete(INodeViewModel viewModel, IMindmapOperationContext context);

        bool CanCopy(INodeViewModel viewModel, IMindmapOperationContext context);

        bool CanAddChildren();
    }
}

/*
 * Contract for building the field type view model of a question node, given that question's view
 * model and a field type view model registry.
 */
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.ViewModels.Forms.FieldTypes;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;

namespace garmeTro.Designer.Core.Services.FieldTypes
{
    public interface IFieldTypeViewModelFactory
    { 
        IFieldTypeViewModel CreateInstance(IQuestionNodeViewModel viewModel, IFieldTypeViewModelRegistry registry);
    }
}

using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Services.FieldTypes;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;

namespace garmeTro.Designer.Core.ViewModels.Forms.FieldTypes.Factories
{
    /// <summary>
    /// Payload for a date time combo
    /// </summary>
    public class FieldTypeDateTimeViewModelFactory : IFieldTypeViewModelFactory
    {
        /// <summary>
        /// Create view model
        /// </summary>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        public IFieldTypeViewModel CreateInstance(IQuestionNodeViewModel viewModel, IFieldTypeViewModelRegistry registry)
        {
            // Date/time input is free-form, so any answer nodes are removed when this type is
            // chosen.
            return new OpenQuestionFieldTypeViewModelBase<FieldTypeDateTime>(viewModel, registry);
        }
    }
}

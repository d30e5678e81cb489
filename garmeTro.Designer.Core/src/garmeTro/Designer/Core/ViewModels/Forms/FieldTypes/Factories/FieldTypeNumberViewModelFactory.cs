using garmeTro.Designer.Core.Services.FieldTypes;
using garmeTro.Designer.Core.ViewModels.Designer.Observations;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;

namespace garmeTro.Designer.Core.ViewModels.Forms.FieldTypes.Factories
{
    /// <summary>
    /// create number payload
    /// </summary>
    public class FieldTypeNumberViewModelFactory : IFieldTypeViewModelFactory
    {
        /// <summary>
        /// Create view model
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="registry"></param>
        /// <returns></returns>
        public IFieldTypeViewModel CreateInstance(IQuestionNodeViewModel viewModel, IFieldTypeViewModelRegistry registry)
        {
            // Number questions have their own view model instead of sharing one of the generic
            // open or closed bases.
            return new FieldTypeNumberViewModel(viewModel, registry);
        }
    }
}

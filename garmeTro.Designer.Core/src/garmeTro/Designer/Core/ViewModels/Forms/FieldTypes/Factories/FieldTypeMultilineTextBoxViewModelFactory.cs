using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Services.FieldTypes;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;

namespace garmeTro.Designer.Core.ViewModels.Forms.FieldTypes.Factories
{
    /// <summary>
    /// Payload for multiple line text
    /// </summary>
    public class FieldTypeMultilineTextBoxViewModelFactory : IFieldTypeViewModelFactory
    {
        /// <summary>
        /// Create view model
        /// </summary>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        public IFieldTypeViewModel CreateInstance(IQuestionNodeViewModel viewModel, IFieldTypeViewModelRegistry registry)
        {
            // Multi-line text is an open question, so switching to it drops the answer nodes under
            // the question.
            return new OpenQuestionFieldTypeViewModelBase<FieldTypeMultiLineTextBox>(viewModel, registry);
        }
    }
}

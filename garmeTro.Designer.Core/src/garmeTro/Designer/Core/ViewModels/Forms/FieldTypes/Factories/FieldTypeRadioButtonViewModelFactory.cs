/*
 * Maps the radio-button field type to the shared closed-question view model, so initialising such
 * a question uses plain answer nodes.
 */
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Services.FieldTypes;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;

namespace garmeTro.Designer.Core.ViewModels.Forms.FieldTypes.Factories
{
    /// <summary>
    /// Payload for radio buttons
    /// </summary>
    public class FieldTypeRadioButtonViewModelFactory : IFieldTypeViewModelFactory
    {
        /// <summary>
        /// Create view model
        /// </summary>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        public IFieldTypeViewModel CreateInstance(IQuestionNodeViewModel viewModel, IFieldTypeViewModelRegistry registry)
        {
            // The factory holds no state, so each call wraps the given question and registry in a
            // new instance.
            return new ClosedQuestionFieldTypeViewModelBase<FieldTypeRadioButton>(viewModel, registry);
        }
    }
}

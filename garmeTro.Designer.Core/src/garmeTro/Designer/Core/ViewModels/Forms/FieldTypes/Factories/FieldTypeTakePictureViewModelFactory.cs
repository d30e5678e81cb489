/*
 * Maps the take-picture field type to the open-question view model, so initialising such a
 * question clears its answer children.
 */
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Services.FieldTypes;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;

namespace garmeTro.Designer.Core.ViewModels.Forms.FieldTypes.Factories
{
    public class FieldTypeTakePictureViewModelFactory : IFieldTypeViewModelFactory
    {
        /// <summary>
        /// Create view model
        /// </summary>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        public IFieldTypeViewModel CreateInstance(IQuestionNodeViewModel viewModel, IFieldTypeViewModelRegistry registry)
        {
            // The factory holds no state, so each call builds a fresh instance.
            return new OpenQuestionFieldTypeViewModelBase<FieldTypeTakePicture>(viewModel, registry);
        }
    }
}

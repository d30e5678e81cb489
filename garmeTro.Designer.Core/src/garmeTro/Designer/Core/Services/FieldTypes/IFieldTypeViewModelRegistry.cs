using System;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.ViewModels.Forms.FieldTypes;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;

namespace garmeTro.Designer.Core.Services.FieldTypes
{
    public interface IFieldTypeViewModelRegistry
    {
        IFieldTypeViewModel CreateViewModel(FieldTypeBase fieldType, IQuestionNodeViewModel viewModel);

        /// <summary>
        /// Factories are keyed by field type; CreateViewModel takes the field type used to pick one.
        /// </summary>
        void RegisterFactory(Type fieldType, IFieldTypeViewModelFactory factory);

        void ClearLibrary();
    }
}

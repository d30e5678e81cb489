using App2;
using garmeTro.Designer.Core.Services.FieldTypes;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;

namespace garmeTro.Designer.Core.ViewModels.Forms.FieldTypes.Factories
{
    /// <summary>
    /// create make observation payload
    /// </summary>
    public class FieldTypeMakeObservationViewModelFactory : IFieldTypeViewModelFactory
    {
        /// <summary>
        /// Held so that each observation view model created here receives the same state service as
        /// this factory.
        /// </summary>
        private readonly IStateService _stateService;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="stateService"></param>
        public FieldTypeMakeObservationViewModelFactory(IStateService stateService)
        {
            _stateService = stateService;
        }

        /// <summary>
        /// Create view model
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="registry"></param>
        /// <returns></returns>
        public IFieldTypeViewModel CreateInstance(IQuestionNodeViewModel viewModel, IFieldTypeViewModelRegistry registry)
        {
            // Unlike the other factories, this one also passes on the state service given to its
            // constructor.
            return new FieldTypeMakeObservationViewModel(viewModel, _stateService, registry);
        }
    }
}

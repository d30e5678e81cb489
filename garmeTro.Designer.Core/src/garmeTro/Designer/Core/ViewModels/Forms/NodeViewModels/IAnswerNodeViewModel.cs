/*
 * Contract for an answer node view model with failure likelihood, priority factor, hint picture
 * and observation detail, plus a way to take over another answer's properties.
 */
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.ViewModels.MindMap;

namespace garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels
{
    public interface IAnswerNodeViewModel: INodeViewModel
    {
        double LikelihoodToFail { get; set; }

        double PriorityFactor { get; set; }

        PropertyGridHintPictureViewModel HintPicture { get; set; }

        ObservationDetail ObservationDetail { get; }

        void AdoptPropertiesOf(IAnswerNodeViewModel other);
    }
}

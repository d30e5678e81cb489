/*
 * Exposes a node's print option, typed as the observation-detail option, for editing. It also
 * reports whether that option may be edited by checking the node's path for a node that hides
 * group answers.
 */
using System.Linq;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Entities.Sop.Nodes.PrintOptions;

namespace garmeTro.Designer.Core.ViewModels.Designer.Forms.NodeViewModels
{
    /// <summary>
    /// Wrapper for Print Settings
    /// </summary>
    public class AnswerPrintOptionEnumerableFacade
    {
        private readonly Node _node;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="node"></param>
        public AnswerPrintOptionEnumerableFacade(Node node)
        {
            _node = node;
        }

        /// <summary>
        /// PrintSetting
        /// </summary>
        public ObservationDetailPrintOptionEnumerable PrintOption
        {
            // The getter casts the wrapped node's option to the observation-detail type, and the
            // setter casts back and writes straight to the node, so nothing is stored here.
            get { return (ObservationDetailPrintOptionEnumerable)_node.PrintOption; }
            set { _node.PrintOption = (PrintOptionEnumerable)value; }
        }

        /// <summary>
        /// should be enabled
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                // The reversed path minus its first element is tested. Any one of those nodes set
                // to HideGroupAnswers disables editing, and an empty remainder leaves it enabled.
                var ancestors = _node.GetPath().Reverse<Node>().Skip(1);
                return !ancestors.Any(p => p.PrintOption == PrintOptionEnumerable.HideGroupAnswers);
            }
        }
    }
}

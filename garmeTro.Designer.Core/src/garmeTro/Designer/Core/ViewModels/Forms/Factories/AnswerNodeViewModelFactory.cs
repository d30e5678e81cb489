/*
 * Picks the view model for an answer node. A yes/no view model is chosen when the parent
 * observation's field type equals a new FieldTypeYesNo, or when the hints name
 * YesNoAnswerNodeViewModel; otherwise a plain answer view model is chosen.
 */
using System;
using System.Collections.Generic;

using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;
using garmeTro.Designer.Core.ViewModels.MindMap;

namespace garmeTro.Designer.Core.ViewModels.Forms.Factories
{
    /// <summary>
    /// Factory to instantiate node view models from nodes.
    /// See also <see cref="AnswerNodeViewModel"/>.
    /// </summary>
    public class AnswerNodeViewModelFactory : INodeViewModelFactory
    {
        public NodeViewModel CreateInstance(Node node, IDictionary<string, string> hints)
        {
            // A parent that is not an Observation makes this cast throw, while a null parent
            // yields null and skips the field type check.
            var observation = (Observation)node.GetParent();
            var yesNoObservation = observation != null
                && object.Equals(observation.FieldType, new FieldTypeYesNo());

            string viewModelName = null;
            if (hints != null)
            {
                hints.TryGetValue(HintKeys.ViewModelName, out viewModelName);
            }

            var yesNoRendererExpected = viewModelName != null
                && viewModelName == typeof(YesNoAnswerNodeViewModel).Name;

            if (yesNoObservation || yesNoRendererExpected)
            {
                var answerViewModel = new YesNoAnswerNodeViewModel((ObservationDetail)node);
                // Only the observation's first child keeps the constructor's IsYes value; with
                // children [a, b], b gets IsYes = false.
                if (observation != null && observation.Children.IndexOf(node) != 0)
                {
                    answerViewModel.IsYes = false;
                }

                return answerViewModel;
            }

            return new AnswerNodeViewModel((ObservationDetail)node);
        }
    }
}

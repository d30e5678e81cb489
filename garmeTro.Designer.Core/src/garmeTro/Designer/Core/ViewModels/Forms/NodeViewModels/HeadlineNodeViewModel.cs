/*
 * Wraps a Headline node, exposing its repeatable flag and hint for editing and allowing only
 * Observation children.
 */
using System;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.ViewModels.Designer.Observations;
using garmeTro.Designer.Core.ViewModels.Core;

namespace garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels
{
    public class HeadlineNodeViewModel : LocalizedNodeViewModel
    {
        public HeadlineNodeViewModel(LocalizedNode node) : base(node,true)
        {
            if (!(node is Headline))
            {
                throw new InvalidOperationException($"Not supported node type {node.GetType().FullName} for view model {this.GetType().FullName} ");
            }
        }

        public bool IsRepeatable
        {
            get { return Headline.IsRepeatable; }
            // Writes straight to the entity and raises PropertyChanged only when the value
            // differs, with no undo command of the kind FormNodeViewModel uses.
            set { if (Headline.IsRepeatable != value)
                {
                    Headline.IsRepeatable = value;
                    RaisePropertyChanged(nameof(IsRepeatable));
                }
            }
        }

        public string RepeatableHint
        {
            get { return Headline.RepeatableHint; }
            // String != is ordinal, so a change in letter case alone, or null to empty, counts as
            // a change and raises PropertyChanged.
            set { if (Headline.RepeatableHint != value)
                {
                    Headline.RepeatableHint = value;
                    RaisePropertyChanged(nameof(RepeatableHint));
                }
            }
        }

        /// <summary>
        /// Casts Node on every access; the cast holds because the constructor rejected anything
        /// that is not a Headline.
        /// </summary>
        private Headline Headline => (Headline) Node;

        public override Type[] GetValidChildTypes()
        {
            return new Type[] {typeof (Observation)};
        }
    }
}

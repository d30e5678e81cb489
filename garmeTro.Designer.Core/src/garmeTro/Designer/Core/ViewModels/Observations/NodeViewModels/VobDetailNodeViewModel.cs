/*
 * A view model for a VobDetail node. It exposes LikelihoodToFail and PriorityFactor and sends each
 * change through the undo/redo service as a command. The constructor rejects any LocalizedNode
 * that is not a VobDetail, so the VobDetail property can cast Node without checking. Children may
 * only be further VobDetail nodes, and PartList is left out of the property descriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using App2;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.ViewModels.Core;

namespace garmeTro.Designer.Core.ViewModels.Observations.NodeViewModels
{
    public class VobDetailNodeViewModel : LocalizedNodeViewModel
    {
        public VobDetailNodeViewModel(LocalizedNode node)
            : base(node, true)
        {
            if (!(node is VobDetail))
                throw new InvalidOperationException(
                    string.Format(EmbeddedStrings.GetString(3123), node.GetType().FullName, GetType().FullName));
        }

        protected VobDetail VobDetail
        {
            get { return (VobDetail)Node; }
        }


        public int LikelihoodToFail
        {
            get
            {
                return VobDetail.LikelihoodToFail;
            }
            set
            {
                if (VobDetail.LikelihoodToFail == value)
                    return;
                // The old value is captured before the command is built so that undo can restore
                // it. For example, changing 3 to 5 gives a command whose action sets 5 and whose
                // undo sets 3. The early return keeps unchanged assignments out of the undo
                // history.
                var oldValue = VobDetail.LikelihoodToFail;
                var command = new RelayCommand(EmbeddedStrings.GetString(1773), obj => VobDetail.LikelihoodToFail = value, obj => VobDetail.LikelihoodToFail = oldValue, null);
                UndoRedoService.ExecuteCommand(command, null);
            }
        }

        public double PriorityFactor
        {
            get
            {
                return VobDetail.PriorityFactor;
            }
            set
            {
                // Equals treats NaN as equal to NaN, unlike ==, so assigning NaN over NaN is also
                // skipped.
                if (VobDetail.PriorityFactor.Equals(value))
                    return;
                var oldValue = VobDetail.PriorityFactor;
                var command = new RelayCommand(EmbeddedStrings.GetString(1773), obj => VobDetail.PriorityFactor = value, obj => VobDetail.PriorityFactor = oldValue, null);
                UndoRedoService.ExecuteCommand(command, null);
            }
        }

        public override Type[] GetValidChildTypes()
        {
            return new[]{typeof(VobDetail)};
        }

        public override IEnumerable<PropertyDescription> GetPropertyDescriptions()
        {
            return base.GetPropertyDescriptions().Where(p => p.PropertyName != "PartList");
        }
    }
}

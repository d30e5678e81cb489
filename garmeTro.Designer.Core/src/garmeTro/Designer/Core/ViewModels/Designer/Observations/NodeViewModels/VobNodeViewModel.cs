/*
 * Wraps a Vob node for the observation designer, allowing only VobDetail children and leaving
 * PartList out of the inherited property descriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App2;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;

namespace garmeTro.Designer.Core.ViewModels.Designer.Observations.NodeViewModels
{
    public class VobNodeViewModel : LocalizedFormViewModel
    {
        public VobNodeViewModel(Vob node)
            : base(node)
        {
        }

        public override Type[] GetValidChildTypes()
        {
            return new [] {typeof (VobDetail)};
        }

        public override IEnumerable<PropertyDescription> GetPropertyDescriptions()
        {
            // The filter matches the exact name, so every other inherited description is kept in
            // its original order.
            return base.GetPropertyDescriptions().Where(p => p.PropertyName != "PartList");
        }
    }
}

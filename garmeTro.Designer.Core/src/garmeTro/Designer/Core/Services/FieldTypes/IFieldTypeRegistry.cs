/*
 * Contract for a registry that exposes the known field types as an IList of FieldTypeBase entries
 * for callers to read.
 */
using System.Collections.Generic;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.ViewModels.Forms.FieldTypes;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;

namespace garmeTro.Designer.Core.Services.FieldTypes
{
    public interface IFieldTypeRegistry
    {
        IList<FieldTypeBase> KnownFieldTypes { get; }
    }
}

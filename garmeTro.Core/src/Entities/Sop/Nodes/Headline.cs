/*
 * Defines a table node whose repeated rows, created through Repeat, are reset right after base
 * initialization.
 */
using System.Xml.Serialization;

namespace garmeTro.Core.Entities.Sop.Nodes
{
    [XmlTypeAttribute(Namespace = "http://www.inspection-vendor.example/checklists", AnonymousType = false)]
    public class Headline : TableBase
    {
        public Headline()
        {
        }

        public Headline(NodeCollection coll)
            : base(coll)
        {
        }

        protected override void InitializeNewRow(TableBase row)
        {
            base.InitializeNewRow(row);
            // Reset clears the new row's own repeated rows.
            row.Reset();
        }
    }
}

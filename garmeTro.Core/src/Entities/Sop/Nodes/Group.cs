/*
 * Declares a checklist node type, mapped for XML serialization, that adds nothing to its localized
 * base.
 */
using System.Xml.Serialization;

namespace garmeTro.Core.Entities.Sop.Nodes
{
    [XmlTypeAttribute(Namespace = "http://www.inspection-vendor.example/checklists", AnonymousType = false)]
    public class Group : LocalizedNode
    {
        public Group()
        {
        }
    }
}

/*
 * Declares an XML-mapped form type that adds no members beyond its composite form base.
 */
using System.Xml.Serialization;

namespace garmeTro.Core.Entities.Sop.Nodes
{
    [XmlTypeAttribute(Namespace = "http://www.inspection-vendor.example/checklists", AnonymousType = false)]
    public class HeaderForm : CompositeForm
    {
        public HeaderForm()
        {
        }
    }
}

/*
 * Declares an equipment type node with no members beyond LocalizedNode.
 */
using System.Xml.Serialization;

namespace garmeTro.Core.Entities.Sop.Nodes
{
	[XmlType (Namespace = "http://www.garvonia.com/pelsara")]
	public class EquipmentType : LocalizedNode
	{
		
	}
}

/*
 * Declares a chapter node type that adds nothing to LocalizedNode.
 */
using System.Xml.Serialization;

namespace garmeTro.Core.Entities.Sop.Nodes
{
	[XmlType (Namespace = "http://www.garvonia.com/pelsara")]
	public class Chapter : LocalizedNode
	{
		
	}
}

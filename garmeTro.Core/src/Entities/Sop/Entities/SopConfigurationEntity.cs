/*
 * Node subtype adding no members; its constructor only calls the base constructor.
 */
using System.Xml.Serialization;
using garmeTro.Core.Entities.Sop.Nodes;

namespace garmeTro.Core.Entities.Sop.Entities
{
	public class SopConfigurationEntity : Nodes.Node
	{
		public SopConfigurationEntity() : base() { }
	}
}

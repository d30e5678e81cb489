/*
 * Factory for EquipmentType nodes that only forwards its title to NodeFactory.
 */
namespace garmeTro.Core.Entities.Sop.Nodes.Factories
{
	public class EquipmentTypeFactory : NodeFactory<EquipmentType>
	{
		public EquipmentTypeFactory (string title): base (title)
		{
		}
	}
}

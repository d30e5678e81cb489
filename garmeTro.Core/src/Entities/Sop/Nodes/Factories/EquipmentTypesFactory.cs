/*
 * Factory for EquipmentTypes list nodes that only forwards its title to NodeFactory.
 */
namespace garmeTro.Core.Entities.Sop.Nodes.Factories
{
	public class EquipmentTypesFactory : NodeFactory<EquipmentTypes>
	{
		public EquipmentTypesFactory (string title): base (title) {}
	}
}

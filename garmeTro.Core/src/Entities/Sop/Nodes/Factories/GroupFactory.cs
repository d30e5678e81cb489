/*
 * Factory for Group nodes that only forwards its title to NodeFactory.
 */
namespace garmeTro.Core.Entities.Sop.Nodes.Factories
{
	public class GroupFactory : NodeFactory<Group>
	{
		public GroupFactory (string title) : base (title) {}
	}
}

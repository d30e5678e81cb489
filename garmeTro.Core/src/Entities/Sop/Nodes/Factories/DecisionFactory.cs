/*
 * Factory for Decision nodes that only forwards its title to NodeFactory.
 */
namespace garmeTro.Core.Entities.Sop.Nodes.Factories
{
	public class DecisionFactory : NodeFactory<Decision>
	{
		public DecisionFactory (string title) : base (title)
		{
		}
	}
}

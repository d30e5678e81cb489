/*
 * Factory for Headline nodes that only forwards its title to NodeFactory.
 */
namespace garmeTro.Core.Entities.Sop.Nodes.Factories
{
	public class HeadlineFactory : NodeFactory<Headline>
	{
		public HeadlineFactory (string title) : base (title) {}
	}
}

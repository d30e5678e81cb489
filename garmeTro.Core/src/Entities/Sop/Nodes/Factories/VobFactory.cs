/*
 * Factory for Vob nodes that only forwards its title to NodeFactory.
 */
namespace garmeTro.Core.Entities.Sop.Nodes.Factories
{
	public class VobFactory : NodeFactory<Vob>
	{
		public VobFactory (string title) : base (title)
		{
		}
	}
}

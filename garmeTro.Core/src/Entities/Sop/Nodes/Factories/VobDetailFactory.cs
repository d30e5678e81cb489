/*
 * Factory for VobDetail nodes that only forwards its title to NodeFactory.
 */
namespace garmeTro.Core.Entities.Sop.Nodes.Factories
{
	public class VobDetailFactory : NodeFactory<VobDetail>
	{
		public VobDetailFactory (string title) : base (title)
		{
		}
	}
}

/*
 * Factory for Observation nodes that only forwards its title to NodeFactory.
 */
namespace garmeTro.Core.Entities.Sop.Nodes.Factories
{
	public class ObservationFactory : NodeFactory<Observation>
	{
		public ObservationFactory(string title) : base(title)
		{ }
	}
}

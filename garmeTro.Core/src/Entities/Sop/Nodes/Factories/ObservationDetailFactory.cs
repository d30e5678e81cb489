/*
 * Factory for ObservationDetail nodes that only forwards its title to NodeFactory.
 */
namespace garmeTro.Core.Entities.Sop.Nodes.Factories
{
	public class ObservationDetailFactory : NodeFactory<ObservationDetail>
	{
		public ObservationDetailFactory (string title): base(title) {}
	}
}

/*
 * Factory for Form nodes that only forwards its title to NodeFactory.
 */
namespace garmeTro.Core.Entities.Sop.Nodes.Factories
{
	public class FormFactory : NodeFactory<Form>
	{
		public FormFactory (string title) : base (title)
		{
		}
	}
}

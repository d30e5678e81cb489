/*
 * Node subtype with no members of its own; all behaviour comes from Node.
 */
namespace garmeTro.Core.Entities.Sop.Entities
{
	public class ScopeOfWork : Nodes.Node
	{
		public ScopeOfWork()
		{
		}
	}
}

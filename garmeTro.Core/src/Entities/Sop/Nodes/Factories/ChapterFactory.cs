/*
 * Factory for Chapter nodes that only forwards its title to NodeFactory.
 */
namespace garmeTro.Core.Entities.Sop.Nodes.Factories
{
	public class ChapterFactory : NodeFactory<Chapter>
	{
		public ChapterFactory (string title) : base (title)
		{
		}
	}
}

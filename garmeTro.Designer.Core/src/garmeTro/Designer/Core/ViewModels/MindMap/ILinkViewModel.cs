/*
 * Contract for a link between a source and a target node view model.
 */
namespace garmeTro.Designer.Core.ViewModels.MindMap
{
    public interface ILinkViewModel
    {
        INodeViewModel Source { get; set; }

        INodeViewModel Target { get; set; }
    }
}

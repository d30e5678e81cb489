namespace garmeTro.Designer.Core.ViewModels.MindMap
{
    /// <summary>
    /// The link from a node of a mind map to one of its children.
    /// </summary>
    public class MindmapLinkViewModel : LinkViewModelBase
    {
    }
}

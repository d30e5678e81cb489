/*
 * Lists where an item sits in a mindmap: none, root, first-level item, or deeper sub item.
 */
namespace garmeTro.Designer.Core.ViewModels.MindMap.Enums
{
    public enum MindmapItemType
    {
        None,
        Root,
        FirstLevelItem,
        SubItem
    }
}

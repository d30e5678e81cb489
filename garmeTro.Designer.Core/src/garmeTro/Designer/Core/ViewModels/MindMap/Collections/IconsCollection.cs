/*
 * Supplies a ready-filled observable list of sixteen IconItem entries. Each entry carries only a
 * relative image path under Images/Icons, and the items appear in the order written in the array.
 */
namespace garmeTro.Designer.Core.ViewModels.MindMap.Collections
{
    using System.Collections.ObjectModel;

    using garmeTro.Designer.Core.ViewModels.MindMap.Elements;

    /// <summary>
    /// Each construction builds new IconItem objects, so separate collections never share items.
    /// The base constructor copies the starting items in without raising CollectionChanged, while
    /// later adds and removals do raise it.
    /// </summary>
    public class IconsCollection : ObservableCollection<IconItem>
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="IconsCollection" /> class.
        /// </summary>
        public IconsCollection()
            : base(
                new[]
                    {
                        new IconItem { Path = "Images/Icons/icon_1_locked.png" },
                        new IconItem { Path = "Images/Icons/bell.png" },
                        new IconItem { Path = "Images/Icons/tree.png" },
                        new IconItem { Path = "Images/Icons/parcel.png" }, 
                        new IconItem { Path = "Images/Icons/target.png" },
                        new IconItem { Path = "Images/Icons/status_online.png" },
                        new IconItem { Path = "Images/Icons/star.png" },
                        new IconItem { Path = "Images/Icons/pin.png" },
                        new IconItem { Path = "Images/Icons/t_shirt.png" },
                        new IconItem { Path = "Images/Icons/note.png" },
                        new IconItem { Path = "Images/Icons/key.png" },
                        new IconItem { Path = "Images/Icons/group.png" },
                        new IconItem { Path = "Images/Icons/flower.png" },
                        new IconItem { Path = "Images/Icons/bug.png" },
                        new IconItem { Path = "Images/Icons/cloud.png" },
                        new IconItem { Path = "Images/Icons/user.png" }, 
                    })
        {
        }

        #endregion
    }
}

/*
 * Contract for an object that supplies the items of its context menu.
 */
using System.Collections.Generic;
using Cirrious.MvvmCross.ViewModels;

namespace garmeTro.Designer.Core.ViewModels.Explore
{
    public interface IContextMenuItemsProvider
    {
        IEnumerable<ContextMenuItem> GetContextMenuItems();
    }
}

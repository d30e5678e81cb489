/*
 * Supplies a fixed, observable list of number icons for a picker. Construction fills it with
 * eleven IconItem entries: a "None" entry with an empty path first, then one entry per digit from
 * zero to nine, each naming its image file. Because the list derives from ObservableCollection,
 * any view bound to it is notified if entries are later added or removed.
 */
using System.IO;
using Cirrious.CrossCore;
using garmeTro.Designer.Core.ViewModels.MindMap.Collections;
using garmeTro.Designer.Core.ViewModels.MindMap.Elements;

namespace garmeTro.Designer.Core.ViewModels.MindMap.Collections
{
    public class NumbersCollection : System.Collections.ObjectModel.ObservableCollection<garmeTro.Designer.Core.ViewModels.MindMap.Elements.IconItem>
    {
        /// <summary>
        /// The order of the Add calls fixes each entry's index: "None" sits at index 0, so the icon
        /// for digit n sits at index n + 1, for example "Five" at index 6.
        /// </summary>
        public NumbersCollection()
        {
            // The "None" entry uses an empty Path, so it stands for no icon and has no image file
            // to load.
            base.Add(
                new garmeTro.Designer.Core.ViewModels.MindMap.Elements.IconItem
                    {
                        Name = "None", 
                        Path = string.Empty
                    });
            // Each digit entry pairs a spelled-out name with an image file named NumberN.png,
            // where N is the same digit.
            base.Add(
                new garmeTro.Designer.Core.ViewModels.MindMap.Elements.IconItem {Name = "Zero", Path = "Number0.png"
                   });
            base.Add(
                new garmeTro.Designer.Core.ViewModels.MindMap.Elements.IconItem
                    {
                        Name = "One", 
                        Path = "Number1.png"
                   });
            base.Add(
                new garmeTro.Designer.Core.ViewModels.MindMap.Elements.IconItem
                    {
                        Name = "Two", 
                        Path = "Number2.png"
                   });
            base.Add(
                new garmeTro.Designer.Core.ViewModels.MindMap.Elements.IconItem
                    {
                        Name = "Three", 
                        Path = "Number3.png"
                   });
            base.Add(
                new garmeTro.Designer.Core.ViewModels.MindMap.Elements.IconItem
                    {
                        Name = "Four", 
                        Path = "Number4.png"
                   });
            base.Add(
                new garmeTro.Designer.Core.ViewModels.MindMap.Elements.IconItem
                    {
                        Name = "Five", 
                        Path = "Number5.png"
                   });
            base.Add(
                new garmeTro.Designer.Core.ViewModels.MindMap.Elements.IconItem
                    {
                        Name = "Six", 
                        Path = "Number6.png"
                   });
            base.Add(
                new garmeTro.Designer.Core.ViewModels.MindMap.Elements.IconItem
                    {
                        Name = "Seven", 
                        Path = "Number7.png"
                   });
            base.Add(
                new garmeTro.Designer.Core.ViewModels.MindMap.Elements.IconItem
                    {
                        Name = "Eight", 
                        Path = "Number8.png"
                   });
            base.Add(
                new garmeTro.Designer.Core.ViewModels.MindMap.Elements.IconItem
                    {
                        Name = "Nine", 
                        Path = "Number9.png"
                   });
        }
    }
}

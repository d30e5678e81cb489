/*
 * Represents a fixed header node in an explore tree that groups a caller-supplied list of children
 * and carries its own context menu entries. Title, image, children and menu entries are set once
 * at construction. Only the editable and expanded flags change, and each raises a property change
 * only when the new value differs. The node offers nothing to the property grid, so its
 * description source returns an empty list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using Cirrious.MvvmCross.ViewModels;
using App2;

namespace garmeTro.Designer.Core.ViewModels.Explore
{
    public class MenuHeaderViewModel : DirtyViewModelBase,
        IPropertyDescriptionSource,
        IContextMenuItemsProvider
    {
        public event EventHandler PropertyDescriptionsChanged;
        private readonly string title;
        private readonly string imageUri;
        private readonly IList children;
        private readonly IEnumerable<ContextMenuItem> contextMenuItems;
        private bool isExpanded;
        private bool isEditable;

        public MenuHeaderViewModel(string title, string imageUri,
            IList children, IEnumerable<ContextMenuItem> contextMenuItems)
        {
            this.title = title;
            this.imageUri = imageUri;
            this.children = children;
            this.contextMenuItems = contextMenuItems;
        }

        public string Title
        {
            get { return title; }
        }

        public string ImageUri
        {
            get { return imageUri; }
        }

        public bool IsEditable
        {
            get { return isEditable; }
            set
            {
                if (isEditable == value)
                    return;
                isEditable = value;
                RaisePropertyChanged(() => IsEditable);
            }
        }

        /// <summary>
        /// Virtual so derived headers can react to expand and collapse; the equality check keeps a
        /// repeated set from notifying bindings again.
        /// </summary>
        public virtual bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded == value)
                    return;
                isExpanded = value;
                RaisePropertyChanged(() => IsExpanded);
            }
        }

        public IList Children
        {
            get { return children; }
        }

        /// <summary>
        /// Builds a new empty list on each call.
        /// </summary>
        public IEnumerable<PropertyDescription> GetPropertyDescriptions()
        {
            return new List<PropertyDescription>();
        }

        /// <summary>
        /// Hands back the sequence given to the constructor as is, so a null argument there yields
        /// null here.
        /// </summary>
        public IEnumerable<ContextMenuItem> GetContextMenuItems()
        {
            return contextMenuItems;
        }
    }

}

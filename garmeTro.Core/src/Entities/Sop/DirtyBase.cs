/*
 * Tracks unsaved changes once handlers are attached. A property change sets IsDirty unless a
 * subclass lists that property as exempt, and a change in an attached collection sets it too. A
 * child turning dirty makes its parent dirty. For example, setting Title on an attached child
 * raises Title, then IsDirty, then DirtyChanged, and the parent's OnChildDirtyChanged then sets
 * the parent's IsDirty to true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Polenter.Serialization;
using TALVORIX.Common;
using System.Collections.Specialized;
using System.Xml.Serialization;

namespace garmeTro.Core.Entities.Sop
{
    public abstract class DirtyBase : HierarchicalNotifiable, IDirty
    {
        private bool _isDirty;

        /// <summary>
        /// Both attributes keep the flag out of serialized output.
        /// </summary>
        [ExcludeFromSerialization]
        [XmlIgnore]
        public bool IsDirty
        {
            get { return _isDirty; }
            set
            {
                if (_isDirty != value)
                {
                    _isDirty = value;
                    RaisePropertyChanged("IsDirty");
                }
            }
        }

        protected override void AttachChildHandlers(HierarchicalNotifiable child)
        {
            base.AttachChildHandlers(child);

            if (child is DirtyBase)
            {
                DirtyBase dirtyChild = (DirtyBase)child;
                dirtyChild.DirtyChanged -= OnChildDirtyChanged;
                dirtyChild.DirtyChanged += OnChildDirtyChanged;
                dirtyChild.AttachHandlers();
            }
        }

        protected override void OnChildCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.OnChildCollectionChanged(sender, e);
            IsDirty = true;
        }

        protected override void RaisePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.RaisePropertyChanged(sender, e);

            // A change to IsDirty only announces DirtyChanged; every other property that is not
            // exempt marks the object dirty.
            if (string.Equals("IsDirty", e.PropertyName, System.StringComparison.Ordinal))
            {
                OnDirtyChanged();
            }
            else if (!GetPropertiesTakeDontSetDirtyFlag().Any(x => string.Equals(x, e.PropertyName, StringComparison.Ordinal)))
            {
                 IsDirty = true;
            }
        }

        /// <summary>
        /// Subclasses return property names that must not set the flag; names are compared
        /// ordinally, so case must match exactly.
        /// </summary>
        protected virtual IEnumerable<string> GetPropertiesTakeDontSetDirtyFlag()
        {
            return Enumerable.Empty<string>();
        }

        protected virtual void OnDirtyChanged()
        {
            if (DirtyChanged != null)
                DirtyChanged(this, null);
        }

        private void OnChildDirtyChanged(object sender, EventArgs args)
        {
            var dirtyObject = sender as IDirty;

            if (dirtyObject == null)
                throw new ArgumentException("The child of a Dirty Class need to be a dirty object");

            // Only true propagates, so a child being cleaned never clears its parent.
            if (dirtyObject.IsDirty)
                IsDirty = true;
        }

        public event EventHandler DirtyChanged;
    }
}

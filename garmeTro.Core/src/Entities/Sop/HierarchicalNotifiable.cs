/*
 * Bubbles change notifications up an object tree. A parent calls AttachChildHandlers or
 * AttachEntityCollectionHandlers on its children and collections. Each child's own PropertyChanged
 * then goes through OnSelfChanged, which runs the RaisePropertyChanged hook and raises
 * DescendantPropertyChanged, and the parent re-raises that event from its own
 * DescendantPropertyChanged. The root therefore sees every descendant's change with the original
 * sender, and collection changes travel the same way through DescendantCollectionChanged. Nothing
 * is forwarded until AttachHandlers has been called on the object.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using Cirrious.MvvmCross.ViewModels;
using System.Collections.ObjectModel;
using Polenter.Serialization;

namespace garmeTro.Core.Entities.Sop
{
    public abstract class HierarchicalNotifiable : MvxNotifyPropertyChanged
    {
        public event PropertyChangedEventHandler DescendantPropertyChanged;
        public event NotifyCollectionChangedEventHandler DescendantCollectionChanged;


        /// <summary>
        /// Removing the handler before adding it keeps exactly one subscription, so repeated calls
        /// never double notifications.
        /// </summary>
        public virtual void AttachHandlers()
        {
            PropertyChanged -= OnSelfChanged;
            PropertyChanged += OnSelfChanged;
        }

        public virtual void DetachHandlers()
        {
            PropertyChanged -= OnSelfChanged;
        }

        /// <summary>
        /// Attaches the child itself first so its own changes start flowing, then subscribes to its
        /// descendant events; each -=/+= pair keeps a single subscription.
        /// </summary>
        protected virtual void AttachChildHandlers(HierarchicalNotifiable child)
        {
            child.AttachHandlers();
            child.DescendantPropertyChanged -= OnChildChanged;
            child.DescendantPropertyChanged += OnChildChanged;
            child.DescendantCollectionChanged -= OnChildsCollectionChanged;
            child.DescendantCollectionChanged += OnChildsCollectionChanged;
        }

        protected virtual void DetachChildHandlers(HierarchicalNotifiable child)
        {
            child.DetachHandlers();
            child.DescendantPropertyChanged -= OnChildChanged;
            child.DescendantCollectionChanged -= OnChildsCollectionChanged;
        }
		
		/// <summary>
		/// Covers only the items present at call time; OnChildCollectionChanged re-attaches only
		/// this object, so items added later get no child handlers from it.
		/// </summary>
		protected virtual void AttachEntityCollectionHandlers<T>(ObservableCollection<T> collection) where T : HierarchicalNotifiable
        {
            AttachCollectionHandlers(collection);

            foreach (T t in collection)
            {
                AttachChildHandlers(t);
            }
        }

        protected virtual void DetachEntityCollectionHandlers<T>(ObservableCollection<T> collection) where T : HierarchicalNotifiable
        {
            DetachCollectionHandlers(collection);

            foreach (T t in collection)
            {
                DetachChildHandlers(t);
            }
        }

        protected virtual void AttachCollectionHandlers(INotifyCollectionChanged collection)
        {
            collection.CollectionChanged -= OnCollectionChanged;
            collection.CollectionChanged += OnCollectionChanged;
        }

        protected virtual void DetachCollectionHandlers(INotifyCollectionChanged collection)
        {
            collection.CollectionChanged -= OnCollectionChanged;
        }

        private void OnSelfChanged(object sender, PropertyChangedEventArgs args)
        {
            RaisePropertyChanged(sender, args);
            OnDescendantPropertyChanged(sender, args);
        }

        /// <summary>
        /// Passes the original sender upward unchanged, so a grandchild's change reaches the root
        /// with the grandchild as sender.
        /// </summary>
        private void OnChildChanged(object sender, PropertyChangedEventArgs args)
        {
            OnDescendantPropertyChanged(sender, args);
        }

        /// <summary>
        /// Fires for collections attached directly to this object; the hook runs before the event
        /// is forwarded.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            OnChildCollectionChanged(sender, args);
            OnDescendantCollectionChanged(sender, args);
        }

        private void OnChildsCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            OnDescendantCollectionChanged(sender, args);
        }

        protected virtual void OnDescendantPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (DescendantPropertyChanged != null) 
                DescendantPropertyChanged(sender, e);
        }

        protected virtual void OnChildCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            AttachHandlers();
        }

        protected virtual void OnDescendantCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (DescendantCollectionChanged != null) 
                DescendantCollectionChanged(sender, e);
        }

        /// <summary>
        /// Empty hook, separate from the string overload used by property setters; DirtyBase
        /// overrides it to set the dirty flag.
        /// </summary>
        protected virtual void RaisePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}

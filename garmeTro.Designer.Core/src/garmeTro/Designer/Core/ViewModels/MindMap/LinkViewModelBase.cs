/*
 * Base view model for a link drawn between two mind-map nodes. Its visibility follows the Source
 * node: setting Source subscribes to that node's IsVisibleChanged and AreChildrenVisibleChanged
 * events and recomputes IsVisible at once. The link is visible only while the source is visible
 * and its children are shown, so collapsing the source hides every link subscribed this way.
 * Target is only stored and announced, and changing it never affects visibility. Title and
 * MainColor are plain notifying properties.
 */
using Cirrious.MvvmCross.ViewModels;

namespace garmeTro.Designer.Core.ViewModels.MindMap
{
    public abstract class LinkViewModelBase : MvxViewModel, ILinkViewModel
    {
        private INodeViewModel _source = null;
        private INodeViewModel _target = null;
        private string title = null;
        private bool _isVisible;
        private string _mainColor;

        protected LinkViewModelBase()
        {
            // A new link starts visible, before any Source is assigned.
            _isVisible = true;
        }

        public string Title
        {
            get { return title; }
            set
            {
                if (title != value)
                {
                    title = value;
                    RaisePropertyChanged(() => Title);
                }
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }

            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    RaisePropertyChanged(() => IsVisible);
                }
            }
        }

        public string MainColor
        {
            get { return _mainColor; }

            set
            {
                if (_mainColor != value)
                {
                    _mainColor = value;
                    RaisePropertyChanged(() => MainColor);
                }
            }
        }

        public INodeViewModel Source
        {
            get { return _source; }
            set
            {
                // Reference comparison skips resubscribing when the same node is assigned again,
                // so handlers are never attached twice.
                if (_source != value)
                {
                    // Detach from the previous source first, so its later visibility changes no
                    // longer reach this link.
                    if (_source != null)
                    {
                        _source.IsVisibleChanged -= HierarchyVisibilityChanged;
                        _source.AreChildrenVisibleChanged -= HierarchyVisibilityChanged;
                    }
                    _source = value;
                    RaisePropertyChanged(() => Source);
                    // When Source is set to null, no handlers are attached and IsVisible keeps
                    // whatever value it had before.
                    if (_source != null)
                    {
                        _source.IsVisibleChanged += HierarchyVisibilityChanged;
                        _source.AreChildrenVisibleChanged +=HierarchyVisibilityChanged;
                        // Syncs visibility with the new source immediately instead of waiting for
                        // that node's next event.
                        UpdateVisibility();
                    }
                }
            }
        }

    
        public INodeViewModel Target
        {
            get { return _target; }
            set
            {
                if (_target != value)
                {
                    _target = value;
                    RaisePropertyChanged(() => Target);
                }
            }
        }

        private void HierarchyVisibilityChanged(object sender, IsVisibleChangedEventArgs e)
        {
            UpdateVisibility();
        }

        /// <summary>
        /// Example: a source with IsVisible true but AreChildrenVisible false gives false, hiding
        /// the link. This method runs only after a non-null source has been subscribed, so _source
        /// is not null here.
        /// </summary>
        private void UpdateVisibility()
        {
            IsVisible = _source.IsVisible && _source.AreChildrenVisible;
        }

    }
}

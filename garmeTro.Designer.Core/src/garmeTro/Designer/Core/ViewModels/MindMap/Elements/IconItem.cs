/*
 * Holds one selectable icon entry for the mind map, with text, visibility, color, selection state,
 * an image path and a name. Text, IsVisible, MainColor and IsSelected raise a change notification
 * only when the assigned value differs from the current one, so writing the same value again
 * triggers no binding update. Path and Name are plain properties that raise no notification, so a
 * bound view shows later changes to them only if it reads them again.
 */
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Interfaces;

namespace garmeTro.Designer.Core.ViewModels.MindMap.Elements
{
    public class IconItem : MvxViewModel, ISelectable
    {
        private bool _isSelected;
        private string _mainColor;
        private bool _isVisible;
        private string _path;
        private string text;

        public IconItem()
        {
        }

        public string Text
        {
            get { return text; }
            set
            {
                // Comparing before assigning suppresses a redundant PropertyChanged when the same
                // text is set again.
                if (text != value)
                {
                    text = value;
                    RaisePropertyChanged(() => Text);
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

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    RaisePropertyChanged(() => IsSelected);
                }
            }
        }

        /// <summary>
        /// Unlike the properties above, setting Path raises no PropertyChanged, so a view bound to
        /// it is not told of later changes.
        /// </summary>
        public string Path {
            get { return _path; }
            set { _path = value; }
        }

        public string Name { get; set; }
    }
}

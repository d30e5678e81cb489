/*
 * Carries the new visibility value with a visibility-change event; IsVisible can be set only
 * through the constructor.
 */
using System;

namespace garmeTro.Designer.Core.ViewModels.MindMap
{
    public class IsVisibleChangedEventArgs : EventArgs
    {
        public IsVisibleChangedEventArgs(bool isVisible)
        {
            this.IsVisible = isVisible;
        }

        public bool IsVisible { get; private set; }
    }
}

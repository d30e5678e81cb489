/*
 * Holds one immutable context menu entry: its title, image path, the command it runs, and a flag
 * marking it as a separator, all fixed at construction and exposed only through read-only
 * properties.
 */
using Cirrious.MvvmCross.ViewModels;

namespace garmeTro.Designer.Core.ViewModels.Explore
{
    public class ContextMenuItem
    {
        private readonly string title;
        private readonly string imagePath;
        private readonly IMvxCommand command;
        private readonly bool isSeparator;
        /// <summary>
        /// Shorthand for an ordinary entry; it passes false for isSeparator to the four-argument
        /// constructor.
        /// </summary>
        public ContextMenuItem(string title, string imagePath, IMvxCommand command)
            : this(title, imagePath, command, false)
        {
        }

        public ContextMenuItem(string title, string imagePath, IMvxCommand command, bool isSeparator)
        {
            this.title = title;
            this.imagePath = imagePath;
            this.command = command;
            this.isSeparator = isSeparator;
        }

        public IMvxCommand Command
        {
            get { return command; }
        }

        public string ImagePath
        {
            get { return imagePath; }
        }

        public string Title
        {
            get { return title; }
        }


        public bool IsSeparator
        {
            get { return isSeparator; }
        }
    }

}

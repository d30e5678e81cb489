using garmeTro.Core.Entities.Sop;

namespace garmeTro.Designer.Core.Interfaces
{
    /// <summary>
    /// Represents an object that is viewable as a menu entry and represents a vob.
    /// </summary>
    public interface IVobMenuViewModel
    {
        /// <summary>
        /// Gets the vob.
        /// </summary>
        Vob Node { get; }

        /// <summary>
        /// Gets or sets the title of the menu
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        string Title { get; set; }
    }
}

using garmeTro.Core.Entities.Sop;

namespace garmeTro.Designer.Core.Interfaces
{
    /// <summary>
    /// Represents an object that is viewable as a menu entry and represents a form.
    /// </summary>
    public interface IFormMenuViewModel
    {
        /// <summary>
        /// Gets the form.
        /// </summary>
        Form Node { get; }

        /// <summary>
        /// Gets or sets the type of the form concern.
        /// </summary>
        /// <value>
        /// The type of the form concern.
        /// </value>
        FormConcernTypeEnumeration FormConcernType { get; set; }

        /// <summary>
        /// Gets or sets the title of the menu
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        string Title { get; set; }
    }
}

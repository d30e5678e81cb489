using garmeTro.Core.Interfaces;

namespace garmeTro.Designer.Core.Interfaces
{
    /// <summary>
    ///     Enumeration describing a prefered docking position.
    /// </summary>
    public enum DockPosition
    {
        /// <summary>
        ///     Neither docking or undocking is supported.
        /// </summary>
        None = 0,

        /// <summary>
        ///     Left docking position.
        /// </summary>
        Left = 1,

        /// <summary>
        ///     Right docking position.
        /// </summary>
        Right = 2,

        /// <summary>
        ///     Floating, center position.
        /// </summary>
        Center = 3,
    }

    /// <summary>
    ///     A base interface for viewmodels living in a dockable view.
    /// </summary>
    public interface IDockableViewModel: ICloseable
    {
        /// <summary>
        ///     True, if the viewmodel supports unpinning, otherwise false.
        ///     Only viewmodels with a right-docked view should support unpinning.
        /// </summary>
        bool CanFloat { get; }

        /// <summary>
        ///     True, if a viewmodel supports pinning, otherwise false.
        ///     Although left-aligned views also support unpinning, they do not support pinning.
        /// </summary>
        bool CanPin { get; }

        /// <summary>
        ///     Returns the docking style.
        /// </summary>
        DockPosition PreferredDock { get; }

        /// <summary>
        ///     Callback for when the view is activated.
        /// </summary>
        void OnActivated();

        /// <summary>
        ///     Callback for when the view is deactivated.
        /// </summary>
        void OnDeactivated();
    }
}

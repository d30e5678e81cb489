using Cirrious.MvvmCross.ViewModels;

namespace garmeTro.Core.Utility.PresentationHints
{
    /// <summary>
    /// Used for triggering refresh of the main menu
    /// </summary>
    public class RefreshMenuHint : MvxPresentationHint
    {
    }
}

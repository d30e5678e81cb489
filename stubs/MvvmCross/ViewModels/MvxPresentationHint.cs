// Stand-in for MvvmCross 3's presentation hint base and view-model interface.
namespace Cirrious.MvvmCross.ViewModels
{
    public abstract class MvxPresentationHint
    {
    }

    public interface IMvxViewModel
    {
    }
}

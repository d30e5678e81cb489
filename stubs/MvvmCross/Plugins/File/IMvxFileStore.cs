// Stand-in for MvvmCross 3's File plugin (Cirrious.MvvmCross.Plugins.File).
namespace Cirrious.MvvmCross.Plugins.File
{
    public interface IMvxFileStore
    {
    }
}

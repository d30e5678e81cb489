/*
 * MvvmCross view model locator that can also close a view model.
 */
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Interfaces;
using App2;

namespace garmeTro.Designer.Core.Platform
{
    public interface IViewModelContainer: IMvxViewModelLocator
    {
        void Close(IMvxViewModel viewModel);
    }
}

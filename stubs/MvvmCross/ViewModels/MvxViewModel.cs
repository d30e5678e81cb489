// Stand-in for MvvmCross 3's view models and navigation (Cirrious.MvvmCross.ViewModels,
// Cirrious.MvvmCross.Views): view models ask the registered view presenter to show another view
// model or to close one; a request carries the view model's type and its parameters as a bundle.
using System;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Views;

namespace Cirrious.MvvmCross.ViewModels
{
    public interface IMvxViewModel
    {
        void Start();
    }

    public abstract class MvxPresentationHint
    {
    }

    public class MvxClosePresentationHint : MvxPresentationHint
    {
        public MvxClosePresentationHint(IMvxViewModel viewModelToClose)
        {
            ViewModelToClose = viewModelToClose;
        }

        public IMvxViewModel ViewModelToClose { get; private set; }
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, IMvxBundle parameterValues)
        {
            ViewModelType = viewModelType;
            ParameterValues = parameterValues;
        }

        public Type ViewModelType { get; private set; }
        public IMvxBundle ParameterValues { get; private set; }
    }

    public abstract class MvxNavigatingObject : MvxNotifyPropertyChanged
    {
        protected bool ShowViewModel<TViewModel>(object parameterValuesObject = null) where TViewModel : IMvxViewModel
        {
            Mvx.Resolve<IMvxViewPresenter>().Show(new MvxViewModelRequest(typeof(TViewModel), new MvxBundle(parameterValuesObject)));
            return true;
        }

        protected bool ChangePresentation(MvxPresentationHint hint)
        {
            Mvx.Resolve<IMvxViewPresenter>().ChangePresentation(hint);
            return true;
        }
    }

    public abstract class MvxViewModel : MvxNavigatingObject, IMvxViewModel
    {
        public virtual void Start()
        {
        }

        protected bool Close(IMvxViewModel viewModel)
        {
            return ChangePresentation(new MvxClosePresentationHint(viewModel));
        }
    }
}

namespace Cirrious.MvvmCross.Views
{
    using Cirrious.MvvmCross.ViewModels;

    /// <summary>Shows view models and carries out presentation hints; the platform's view layer implements it.</summary>
    public interface IMvxViewPresenter
    {
        void Show(MvxViewModelRequest request);
        void ChangePresentation(MvxPresentationHint hint);
    }
}

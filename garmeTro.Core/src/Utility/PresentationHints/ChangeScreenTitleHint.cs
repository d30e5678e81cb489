/*
 * MvvmCross presentation hint carrying a screen title and the view model it concerns, both fixed
 * at construction.
 */
using Cirrious.MvvmCross.ViewModels;

namespace garmeTro.Core.Utility.PresentationHints
{
    public class ChangeScreenTitleHint : MvxPresentationHint
    {
        private readonly string _title;
        private readonly IMvxViewModel _viewModel;

        /// <summary>
        /// Neither argument is checked, so a null title or view model is stored as given.
        /// </summary>
        public ChangeScreenTitleHint(string title, IMvxViewModel viewModel)
        {
            this._title = title;
            this._viewModel = viewModel;
        }

        public string Title
        {
            get { return this._title; }
        }

        public IMvxViewModel ViewModel
        {
            get { return this._viewModel; }
        }
    }
}

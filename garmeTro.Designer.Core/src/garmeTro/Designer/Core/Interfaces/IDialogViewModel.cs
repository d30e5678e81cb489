/*
 * Contract for an MvvmCross view model shown as a dialog that raises Close.
 */
using System;
using Cirrious.MvvmCross.ViewModels;

namespace garmeTro.Designer.Core.Interfaces
{
    public interface IDialogViewModel : IMvxViewModel
    {
        event EventHandler Close;
    }
}

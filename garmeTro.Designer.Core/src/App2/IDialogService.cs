/*
 * Contract for showing a dialog driven by a dialog view model.
 */
using garmeTro.Designer.Core.Interfaces;

namespace App2
{
    public interface IDialogService
    {
        void ShowDialog(IDialogViewModel viewModel);
    }
}

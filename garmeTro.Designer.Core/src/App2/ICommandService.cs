/*
 * Contract for a holder of the designer's MvvmCross commands and for checking or removing them.
 * Each command is a read-write property, so an implementation or any caller may assign or replace
 * it.
 */
using Cirrious.MvvmCross.ViewModels;

namespace App2
{
    public interface ICommandService
    {
        IMvxCommand NewFormCommand { get; set; }
        IMvxCommand NewVobCommand { get; set; }
        IMvxCommand NewAssetCommand { get; set; }
        IMvxCommand DeleteCommand { get; set; }
        IMvxCommand OpenCommand { get; set; }
        IMvxCommand CloseCommand { get; set; }
        IMvxCommand SaveAsCommand { get; set; }
        IMvxCommand SaveAsNewWorkbookCommand { get; set; }
        IMvxCommand SaveCommand { get; set; }
        IMvxCommand ConfigureCommand { get; set; }
        IMvxCommand NewCommand { get; set; }
        IMvxCommand ImportCommand { get; set; }
        IMvxCommand EditCommand { get; set; }
        IMvxCommand TranslateCommand { get; set; }
        IMvxCommand ChangeLicenseCommand { get; set; }
        /// <summary>
        /// The collapse and expand commands sit beside the file and edit commands, so one service
        /// carries every command listed here.
        /// </summary>
        IMvxCommand CollapseToFirstCommand { get; set; }
        IMvxCommand CollapseToSecondCommand { get; set; }
        IMvxCommand ExpandAllCommand { get; set; }
        /// <summary>
        /// Answers, for the command passed in, whether it may run now.
        /// </summary>
        bool CanExecuteCommand(IMvxCommand command);
        /// <summary>
        /// Takes the command out of the menu entry that holds it; false when none holds it.
        /// </summary>
        bool RemoveCommand(IMvxCommand command);
    }
}

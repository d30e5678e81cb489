/*
 * Contract for open, save and confirm file dialogs with optional filter and directory; the chosen
 * paths are read back from FileName or FileNames.
 */
namespace App2
{
    public interface IFileDialogService
    {
        string FileName { get; set; }
        string[] FileNames { get; set; }
        bool? ShowOpenDialog();
        bool? ShowOpenDialog(string filter);
        bool? ShowSaveDialog(string filter);
        bool? ShowConfirmDialog();
        bool? ShowConfirmDialog(string filter, string directory);
        bool? ShowConfirmDialog(string filter);
    }
}

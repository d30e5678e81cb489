/*
 * Extends the core state service with designer workbook state: whether the workbook is new,
 * changed or saveable, its file path and scope, and the selected form, vob, document and explorer
 * view model.
 */
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Platform.Core.Services.State;

namespace App2
{
    public interface IStateService : ICoreStateService
    {
        void ResetWorkbook();
        bool IsNewWorkbook { get; }
        IScope Scope { get; set; }
        bool HasChanges { get; }
        /// <summary>
        /// HasChanges and IsDirty are separate flags; check the one the caller actually means.
        /// </summary>
        bool IsDirty { get; }
        bool CanSave { get; }
        string CurrentFilePath { get; set; }
        IFormMenuViewModel SelectedForm { get; set; }
        /// <summary>
        /// A second slot beside SelectedForm, so both selections can be held at once.
        /// </summary>
        IFormMenuViewModel SelectedMandatoryForm { get; set; }
        IVobMenuViewModel SelectedVob { get; set; }
        IDocumentViewModel ActiveDocument { get; set; }
        garmeTro.Designer.Core.ViewModels.Explore.ExplorerViewModel ExplorerViewModel { get; set; }
    }
}

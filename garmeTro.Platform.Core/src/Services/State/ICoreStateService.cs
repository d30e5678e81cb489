/*
 * Contract holding one settable IWorkbookAccess, exposed as CurrentWorkbook.
 */
using garmeTro.Platform.Core.Interfaces;

namespace garmeTro.Platform.Core.Services.State
{
    public interface ICoreStateService
    {
        IWorkbookAccess CurrentWorkbook { get; set; }
    }
}

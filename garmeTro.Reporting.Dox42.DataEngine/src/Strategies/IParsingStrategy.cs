/*
 * Declares the single-method contract through which a strategy turns workbook access into one
 * DataTable.
 */
using System.Data;
using garmeTro.Core.Entities.Sop;
using garmeTro.Platform.Core.Interfaces;

namespace garmeTro.Reporting.Dox42.DataEngine.Strategies
{
    public interface IParsingStrategy
    {
        DataTable DoStrategy(IWorkbookAccess workbookAccessSetup);
    }
}

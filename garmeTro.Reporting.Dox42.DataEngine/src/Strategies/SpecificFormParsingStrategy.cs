/*
 * Produces a table that always holds exactly one row, shared by every optional form whose render
 * type is Specific. For each such form, its references are updated first. The helper then adds
 * columns for its observations and repeated headlines and fills them on that same row. The row is
 * added only after all forms have contributed, so with no matching form the table holds one row
 * and no columns.
 */
using System.Data;
using System.Linq;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes.PrintOptions;
using garmeTro.Platform.Core.Interfaces;

namespace garmeTro.Reporting.Dox42.DataEngine.Strategies
{
    public class SpecificFormParsingStrategy : IParsingStrategy
    {
        public DataTable DoStrategy(IWorkbookAccess workbookAccessSetup)
        {
            SopSetup setup = workbookAccessSetup.Model;
            DataTable dataTable = new DataTable(TableFields.SpecificChecklist);
            SopParsingHelper helper = new SopParsingHelper();

            var row = dataTable.NewRow(); 

            foreach (var form in setup.SelectedOptionalForms.Where(x=>x.RenderType == ReportRenderOptionEnumerable.Specific))
            {                
                form.UpdateReferences();
                helper.CreateColumnForEveryObservation(dataTable, form, row);
                helper.CreateColumForEveryRepeatedHeadline(dataTable, form, row);
            }

            dataTable.Rows.Add(row);
            return dataTable;
        }
    }
}

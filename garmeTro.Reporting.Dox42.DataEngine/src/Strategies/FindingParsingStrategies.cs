/*
 * Flattens finding catalogs into a finding table with one row per leaf detail. DoStrategy walks
 * each catalog's top-level details, and AddRows recurses depth-first, carrying the ancestor titles
 * along. Each leaf row records its full title breadcrumb, nesting depth, failure likelihood,
 * priority factor, rating and owning catalog. As with the catalog strategies, subclasses only
 * choose between AvailableVobs and SelectedVobs.
 */
using System.Data;
using System.Linq;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Platform.Core.Interfaces;

namespace garmeTro.Reporting.Dox42.DataEngine.Strategies
{
    public abstract class FindingParsingStrategy : IParsingStrategy
    {
        /// <summary>
        /// Separates ancestor and child titles in the breadcrumb stored in Comments.
        /// </summary>
        private const string ARROW = " → ";
        
        public DataTable DoStrategy(IWorkbookAccess workbookAccessSetup)
        {
            var model = workbookAccessSetup.Model;
            var dt = new DataTable(TableFields.Finding);
            dt.Columns.Add(TableFields.Id, typeof(System.Guid));
            dt.Columns.Add(TableFields.Comments, typeof(string));
            dt.Columns.Add(TableFields.NestingLevel, typeof(string));
            dt.Columns.Add(TableFields.PrintOption, typeof(string));
            dt.Columns.Add(TableFields.ParentId, typeof(System.Guid));
            dt.Columns.Add(TableFields.LikelihoodToFail, typeof(double));
            dt.Columns.Add(TableFields.PriorityFactor, typeof(double));
            dt.Columns.Add(TableFields.Rating, typeof(double));


            foreach (var fC in GetFindingCatalogs(model))
            {
                // References are updated before the catalog's details are walked and their paths
                // read in AddRows.
                fC.UpdateReferences();
                foreach (VobDetail vobDetail in fC.Children)
                {
                    AddRows(vobDetail, fC, dt, string.Empty);
                }
            }
            return dt;
        }

        /// <summary>
        /// Only details without children get a row, while inner details just pass their title down.
        /// For a detail "Pump" with child "Seal" with child "Leak", the single row has Comments
        /// "Pump → Seal → Leak".
        /// </summary>
        private void AddRows(VobDetail vobDetail, Vob vob, DataTable dt, string parentTitle)
        {
            var tmp = parentTitle + vobDetail.GetLocalizedString(TableFields.Title);
            if (vobDetail.Children.Count == 0)
            {
                var row = dt.NewRow();

                row[TableFields.Id] = vobDetail.Id;
                row[TableFields.Comments] = tmp;
                // NestingLevel is the number of VobDetail nodes on the path minus one, so the
                // catalog and any other node types on the path are not counted.
                row[TableFields.NestingLevel] = vobDetail.GetPath().OfType<VobDetail>().Count() -1 ;
                row[TableFields.PrintOption] = vobDetail.PrintOption;
                // ParentId is the catalog Id, not the immediate parent detail, so every leaf links
                // straight to its catalog.
                row[TableFields.ParentId] = vob.Id;
                row[TableFields.LikelihoodToFail] = vobDetail.LikelihoodToFail;
                row[TableFields.PriorityFactor] = vobDetail.PriorityFactor;
                row[TableFields.Rating] = vobDetail.Rating;
                

                dt.Rows.Add(row);
            }
            // The arrow is appended before descending, so each child's title follows its parent's
            // title and the separator.
            tmp += ARROW;
            foreach (VobDetail nextOne in vobDetail.Children)
                AddRows(nextOne, vob, dt, tmp);
        }

        protected abstract VobCollection GetFindingCatalogs(SopSetup sopSetup);
    }

    public class DefinedFindingParsingStrategy : FindingParsingStrategy
    {
        protected override VobCollection GetFindingCatalogs(SopSetup sopSetup)
        {
            return sopSetup.AvailableVobs;
        }
    }

    public class SelectedFindingParsingStrategy : FindingParsingStrategy
    {
        protected override VobCollection GetFindingCatalogs(SopSetup sopSetup)
        {
            return sopSetup.SelectedVobs;
        }
    }
}

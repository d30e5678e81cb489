/*
 * Builds the finding catalog table with Id, Title, AssetId and PrintOption for each catalog. The
 * abstract base fixes the table layout and how rows are filled, and each subclass only picks the
 * catalog collection: DefinedFindingCatalogParsingStrategy reads AvailableVobs and
 * SelectedFindingCatalogParsingStrategy reads SelectedVobs.
 */
using System.Data;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Platform.Core.Interfaces;

namespace garmeTro.Reporting.Dox42.DataEngine.Strategies
{
    public abstract class FindingCatalogParsingStrategy : IParsingStrategy
    {
        public DataTable DoStrategy(IWorkbookAccess workbookAccessSetup)
        {
            var model = workbookAccessSetup.Model;
            var dt = new DataTable(TableFields.FindingCatalog);

            dt.Columns.Add(TableFields.Id, typeof(System.Guid));
            dt.Columns.Add(TableFields.Title, typeof(string));
            dt.Columns.Add(TableFields.AssetId, typeof(string));
            dt.Columns.Add(TableFields.PrintOption, typeof(string));
            
            foreach (var fC in GetFindingCatalogs(model))
            {
                var row = dt.NewRow();
                row[TableFields.Id] = fC.Id;
                row[TableFields.Title] = fC.GetLocalizedString(fC, TableFields.Title);
                // AssetId stays DBNull when a catalog has no associated inspected equipment.
                if (fC.AssociatedInspectedEquipment != null)
                    row[TableFields.AssetId] = fC.AssociatedInspectedEquipment.Id;

                row[TableFields.PrintOption] = fC.PrintOption;
                
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// Supplies the catalogs to list, and rows follow this collection's order.
        /// </summary>
        protected abstract VobCollection GetFindingCatalogs(SopSetup sopSetup);
    }

    public class DefinedFindingCatalogParsingStrategy : FindingCatalogParsingStrategy
    {
        protected override VobCollection GetFindingCatalogs(SopSetup sopSetup)
        {
            return sopSetup.AvailableVobs;
        }
    }

    public class SelectedFindingCatalogParsingStrategy : FindingCatalogParsingStrategy
    {
        protected override VobCollection GetFindingCatalogs(SopSetup sopSetup)
        {
            return sopSetup.SelectedVobs;
        }
    }
}

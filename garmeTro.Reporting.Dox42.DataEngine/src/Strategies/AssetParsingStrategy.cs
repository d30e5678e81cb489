/*
 * Turns the workbook model's inspected equipment into a new DataTable named by TableFields.Asset,
 * with one row per equipment in the order the model lists them. The Id column is typed as Guid and
 * the other three as string. No state is kept between calls.
 */
using System;
using System.Data;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Platform.Core.Interfaces;

namespace garmeTro.Reporting.Dox42.DataEngine.Strategies
{
    /// <summary>
    /// Builds the asset table with one row per inspected equipment.
    /// </summary>
    public class AssetParsingStrategy : IParsingStrategy
    {
        public DataTable DoStrategy(IWorkbookAccess workbookAccessSetup)
        {
            var model = workbookAccessSetup.Model;
            var dt = new DataTable(TableFields.Asset);
            dt.Columns.Add(TableFields.Id, typeof(Guid));
            dt.Columns.Add(TableFields.Title, typeof(string));
            dt.Columns.Add(TableFields.AssetId, typeof(string));
            dt.Columns.Add(TableFields.PrintOption, typeof(string));
            

            // An empty equipment list yields a table with its columns but no rows.
            foreach (var inspectedEquipment in model.InspectedEquipments)
            {
                var row = dt.NewRow();
                // This id is the one the checklist and finding catalog tables write into their
                // AssetId columns, so it links their rows to this one.
                row[TableFields.Id] = inspectedEquipment.Id;
                row[TableFields.Title] = inspectedEquipment.Title;
                // The AssetId column holds the equipment type id, not the equipment's own id.
                row[TableFields.AssetId] = inspectedEquipment.EquipmentTypeId;
                row[TableFields.PrintOption] = inspectedEquipment.PrintOption;
               
                dt.Rows.Add(row);
            }
            return dt;
        }
    }
}

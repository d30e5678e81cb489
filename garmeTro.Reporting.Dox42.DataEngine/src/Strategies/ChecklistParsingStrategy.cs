/*
 * Turns the model's selected optional forms into a new DataTable named by TableFields.Checklists,
 * with one row per form in the order of SelectedOptionalForms. Each row carries the form's id,
 * localized title and description, linked asset and asset type ids, activity data, print option
 * and render type. The Id written here is the form id that the chapters table stores as its
 * ParentId. No state is kept between calls.
 */
using System;
using System.Data;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Platform.Core.Interfaces;

namespace garmeTro.Reporting.Dox42.DataEngine.Strategies
{
    /// <summary>
    /// Builds the checklists table with one row per selected optional form.
    /// </summary>
    public class ChecklistParsingStrategy : IParsingStrategy
    {
        public DataTable DoStrategy(IWorkbookAccess workbookAccessSetup)
        {
            var model = workbookAccessSetup.Model;
            // The columns are typed, so each value set below is converted to its column's type.
            // Here AssetId is a Guid column, while the asset and finding catalog tables use string
            // AssetId columns.
            var dt = new DataTable(TableFields.Checklists);
            dt.Columns.Add(TableFields.Id, typeof(Guid));
            dt.Columns.Add(TableFields.Title, typeof(string));
            dt.Columns.Add(TableFields.Description, typeof(string));
            dt.Columns.Add(TableFields.AssetId, typeof(Guid));
            dt.Columns.Add(TableFields.AssetTypeId, typeof(Guid));
            dt.Columns.Add(TableFields.FormConcernType, typeof(string));
            dt.Columns.Add(TableFields.IsActivity, typeof(bool));
            dt.Columns.Add(TableFields.ActivityObservationId, typeof(Guid));
            dt.Columns.Add(TableFields.PrintOption, typeof(string));
            dt.Columns.Add(TableFields.RenderType, typeof(string));

            foreach (var form in model.SelectedOptionalForms)
            {
                var row = dt.NewRow();
                row[TableFields.Id] = form.Id;
                row[TableFields.Title] = form.GetLocalizedString(TableFields.Title);
                row[TableFields.Description] = form.GetLocalizedString(TableFields.Description);
                // AssetId is left DBNull when no inspected equipment is linked to the form.
                if (form.AssociatedInspectedEquipment != null)
                    row[TableFields.AssetId] = form.AssociatedInspectedEquipment.Id;
                // The asset type id comes from the form, so it is set even when no equipment is
                // linked.
                row[TableFields.AssetTypeId] = form.EquipmentTypeId;
                row[TableFields.FormConcernType] = form.FormConcernType;
                // IsActivity and ActivityObservationId are both copied from the form as they are,
                // and neither is checked against the other.
                row[TableFields.IsActivity] = form.IsActivity;
                row[TableFields.ActivityObservationId] = form.ActivityObservationId;
                row[TableFields.PrintOption] = form.PrintOption;
                row[TableFields.RenderType] = form.RenderType;

                dt.Rows.Add(row);
            }
            return dt;
        }
    }
}

/*
 * Builds the asset-type table: one row per referenced equipment type with its Id, localized Title
 * and PrintOption, sorted by title. A row titled "General" is moved to the top, and an "Other" row
 * is appended at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using PrintOptions = garmeTro.Core.Entities.Sop.Nodes.PrintOptions;
using garmeTro.Platform.Core.Interfaces;

namespace garmeTro.Reporting.Dox42.DataEngine.Strategies
{
    public class AssetTypeParsingStrategy : IParsingStrategy
    {
        public DataTable DoStrategy(IWorkbookAccess workbookAccessSetup)
        {
            var model = workbookAccessSetup.Model;
            var dt = new DataTable(TableFields.AssetType);
            dt.Columns.Add(TableFields.Id, typeof(Guid));
            dt.Columns.Add(TableFields.Title, typeof(string));
            dt.Columns.Add(TableFields.PrintOption, typeof(string));

            // References are updated before the equipment-type descendants are gathered.
            model.ReferencedEquipmentTypes.UpdateReferences();
            IList<EquipmentType> nodes =
                new List<EquipmentType>(model.ReferencedEquipmentTypes.GetDescendants().OfType<EquipmentType>());

            // Rows follow the alphabetical title order except "General", which is inserted at
            // index 0 wherever it sorts. If several rows match, each new one is inserted above the
            // previous.
            foreach (var et in nodes.OrderBy(x => x.GetLocalizedString(TableFields.Title)).ToList())
            {
                var title = et.GetLocalizedString(TableFields.Title);
                var row = dt.NewRow();
                row[TableFields.Id] = et.Id;
                row[TableFields.Title] = title;
                row[TableFields.PrintOption] = et.PrintOption;
                if (title.Equals("General", StringComparison.InvariantCultureIgnoreCase))
                    dt.Rows.InsertAt(row, 0);
                else
                    dt.Rows.Add(row);
            }

            // The "Other" row uses the empty Guid and Answered print option and is always last.
            var otherRow = dt.NewRow();
            otherRow[TableFields.Id] = default(Guid);
            otherRow[TableFields.Title] = "Other";
            otherRow[TableFields.PrintOption] = PrintOptions.PrintOptionEnumerable.Answered;
            dt.Rows.Add(otherRow);

            return dt;
        }
    }
}

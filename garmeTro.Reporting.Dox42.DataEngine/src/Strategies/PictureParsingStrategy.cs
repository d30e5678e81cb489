/*
 * Builds the picture table for pictures marked for display on the report, then reshapes it so that
 * unmerged pictures sit two per row. DoStrategy writes one staging row per picture into the
 * "_left" columns only. Each row holds the title, description, file path, sorted asset and finding
 * catalog lists, print option, asset type id and merged flag. RearrangeTableForTwoPictureColumns
 * groups the staged rows by asset type id and pairs unmerged pictures into left and right slots.
 * It then appends merged pictures one per row. The staging table and the result table share the
 * eighteen-column schema that CreateTable produces.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Entities;
using garmeTro.Core.Services;
using garmeTro.Platform.Core.Interfaces;
using garmeTro.Reporting.Dox42.DataEngine.Strategies;

namespace garmeTro.Reporting.Dox42.DataEngine.Strategies
{
    public class PictureParsingStrategy : IParsingStrategy
    {
        /// <summary>
        /// Used only to combine the picture file path.
        /// </summary>
        private readonly IFileSystemService _fss;

        public PictureParsingStrategy(IFileSystemService fss)
        {
            _fss = fss;
        }

        public DataTable DoStrategy(IWorkbookAccess workbookAccessSetup)
        {
            var setup = workbookAccessSetup.Model;
            var table = CreateTable();

            // Pictures whose IsDisplayedOnReport is false never reach either table.
            foreach (var picture in setup.PictureCollection.Where(x => x.IsDisplayedOnReport))
            {
                List<Guid> inspectedEquipmentType;
                StringCollection inspectedEquipments = GetInspectedEquipments(setup, picture, out inspectedEquipmentType);
                StringCollection associatedVobs = GetAssociatedVobs(setup, picture);

                // Staged rows fill only the "_left" columns, and the "_right" columns stay DBNull;
                // CopyDataRowColumns depends on this because it always reads from "_left".
                string leftRightOrientation = "_left";
                var row = table.NewRow();

                row[TableFields.Id + leftRightOrientation] = picture.Id;
                row[TableFields.Title + leftRightOrientation] = picture.Title;
                row[TableFields.Comments + leftRightOrientation] = picture.Description;
                // The path is the temporary folder, then "pictures", then the picture's internal
                // file name.
                row[TableFields.FilePath + leftRightOrientation] = _fss.PathCombine(workbookAccessSetup.TemporaryFolderPath, "pictures", picture.InternalFileName);
                row[TableFields.InspectedAsset + leftRightOrientation] = GetSortedString(inspectedEquipments);
                row[TableFields.FindingCatalog + leftRightOrientation] = GetSortedString(associatedVobs);
                row[TableFields.PrintOption + leftRightOrientation] = picture.PrintOption;
                // A picture with exactly one associated equipment gets that equipment's type id.
                // With none, or with several (even two of the same type, giving a count of 2), it
                // gets Guid.Empty, so all such pictures form one shared group during
                // rearrangement.
                row[TableFields.AssetTypeId + leftRightOrientation] = inspectedEquipmentType.Count == 1 ? inspectedEquipmentType.First() : default(Guid);
                row[TableFields.IsMerged + leftRightOrientation] = picture.IsMerged;

                table.Rows.Add(row);
            }

            return RearrangeTableForTwoPictureColumns(table);
        }

        /// <summary>
        /// Makes two passes over the same distinct asset type ids: first unmerged pictures in
        /// pairs, then merged pictures alone. As a result, every merged row comes after every
        /// paired row.
        /// </summary>
        private DataTable RearrangeTableForTwoPictureColumns(DataTable dt)
        {
            DataTable resultTable = CreateTable();
            string groupBy = TableFields.AssetTypeId + "_left";
            string sortBy = TableFields.InspectedAsset + "_left";
            string isMerged = TableFields.IsMerged + "_left";

            foreach (DataRow assetTypeRow in dt.DefaultView.ToTable(true, groupBy).Rows)
            {
                // Within one asset type, unmerged rows are ordered by their inspected-asset text.
                // Five such pictures yield three rows: 1 and 2, 3 and 4, then 5 alone.
                DataRow[] rows = dt.Select(string.Format("{0} = '{1}' AND {2} = False", groupBy, assetTypeRow[0], isMerged), sortBy);
                for (int i = 0; i < rows.Count(); i += 2)
                {
                    DataRow row = resultTable.NewRow();
                    CopyDataRowColumns(rows[i], row, "_left");
                    // With an odd count, the last row keeps its "_right" columns empty.
                    if (i + 1 < rows.Count()) CopyDataRowColumns(rows[i + 1], row, "_right");
                    resultTable.Rows.Add(row);
                }
            }

            foreach (DataRow assetTypeRow in dt.DefaultView.ToTable(true, groupBy).Rows)
            {
                DataRow[] rows = dt.Select(string.Format("{0} = '{1}' AND {2} = True", groupBy, assetTypeRow[0], isMerged), sortBy);
                // Each merged picture gets a whole row to itself, and its "_right" side stays
                // empty.
                for (int i = 0; i < rows.Count(); i++)
                {
                    DataRow row = resultTable.NewRow();
                    CopyDataRowColumns(rows[i], row, "_left");
                    resultTable.Rows.Add(row);                  
                }
            }

            return resultTable;
        }

        /// <summary>
        /// Each id in the picture's AssociatedVobs must exist in SelectedVobs, otherwise First
        /// throws InvalidOperationException. Duplicated ids produce duplicated titles.
        /// </summary>
        private StringCollection GetAssociatedVobs(SopSetup sopSetup, Picture picture)
        {
            var associatedVobs = new StringCollection();
            foreach (var vob in picture.AssociatedVobs)
            {
                var vobReference = sopSetup.SelectedVobs.Where(x => x.Id == vob).First();
                associatedVobs.Add(vobReference.GetLocalizedString(vobReference, TableFields.Title));
            }

            return associatedVobs;
        }

        /// <summary>
        /// Returns one "TypeTitle &gt; EquipmentTitle;" entry per associated equipment. The out
        /// list receives one type id per equipment, repeats included, and DoStrategy counts it to
        /// decide the asset type id.
        /// </summary>
        private StringCollection GetInspectedEquipments(SopSetup sopSetup, Picture picture, out List<Guid> equipmentTypeGuis)
        {
            equipmentTypeGuis = new List<Guid>();
            var inspectedEquipments = new StringCollection();

            foreach (var equipment in picture.AssociatedInspectedEquipments)
            {
                // Throws InvalidOperationException when an associated equipment id is missing from
                // InspectedEquipments.
                var inspectedEquipment = sopSetup.InspectedEquipments.Where(x => x.Id == equipment).First();
                var equipmentType = sopSetup.ReferencedEquipmentTypes.GetLocalizedString(sopSetup.ReferencedEquipmentTypes.GetEquipmentTypeById(inspectedEquipment.EquipmentTypeId), "Title");
                inspectedEquipments.Add(string.Format("{0} > {1};", equipmentType, inspectedEquipment.Title));
                equipmentTypeGuis.Add(inspectedEquipment.EquipmentTypeId);
            }

            return inspectedEquipments;
        }

        /// <summary>
        /// The source is always read from "_left" because staged rows hold data only there;
        /// orientation chooses only the target side.
        /// </summary>
        private void CopyDataRowColumns(DataRow fromRow, DataRow toRow, string orientation)
        {
            toRow[TableFields.Id + orientation] = fromRow[TableFields.Id + "_left"];
            toRow[TableFields.Title + orientation] = fromRow[TableFields.Title + "_left"];
            toRow[TableFields.Comments + orientation] = fromRow[TableFields.Comments + "_left"];
            toRow[TableFields.FilePath + orientation] = fromRow[TableFields.FilePath + "_left"];
            toRow[TableFields.InspectedAsset + orientation] = fromRow[TableFields.InspectedAsset + "_left"];
            toRow[TableFields.FindingCatalog + orientation] = fromRow[TableFields.FindingCatalog + "_left"];
            toRow[TableFields.PrintOption + orientation] = fromRow[TableFields.PrintOption + "_left"];
            toRow[TableFields.AssetTypeId + orientation] = fromRow[TableFields.AssetTypeId + "_left"];
            toRow[TableFields.IsMerged + orientation] = fromRow[TableFields.IsMerged + "_left"];
        }

        /// <summary>
        /// Adds the same nine columns twice, suffixed "_left" and then "_right", giving eighteen
        /// columns in a table named by TableFields.Picture.
        /// </summary>
        private DataTable CreateTable()
        {
            var dataTable = new DataTable(TableFields.Picture);

            for (int i = 0; i < 2; i++)
            {
                string leftRightOrientation = (i == 0) ? "_left" : "_right";

                dataTable.Columns.Add(TableFields.Id + leftRightOrientation, typeof(Guid));
                dataTable.Columns.Add(TableFields.Title + leftRightOrientation, typeof(string));
                dataTable.Columns.Add(TableFields.Comments + leftRightOrientation, typeof(string));
                dataTable.Columns.Add(TableFields.FilePath + leftRightOrientation, typeof(string));
                dataTable.Columns.Add(TableFields.InspectedAsset + leftRightOrientation, typeof(string));
                dataTable.Columns.Add(TableFields.FindingCatalog + leftRightOrientation, typeof(string));
                dataTable.Columns.Add(TableFields.PrintOption + leftRightOrientation, typeof(string));
                dataTable.Columns.Add(TableFields.AssetTypeId + leftRightOrientation, typeof(Guid));
                dataTable.Columns.Add(TableFields.IsMerged + leftRightOrientation, typeof(bool));
            }

            return dataTable;
        }

        private string GetSortedString(StringCollection collection)
        {
            // Sorts the passed collection itself in place through the ArrayList wrapper, so the
            // caller's collection is reordered too.
            System.Collections.ArrayList.Adapter(collection).Sort();
            var sb = new StringBuilder();
            foreach (var item in collection)
            {
                // Each item ends with a line break, so the result carries a trailing newline, and
                // an empty collection yields an empty string.
                sb.AppendLine(item);
            }

            return sb.ToString();
        }
    }
}

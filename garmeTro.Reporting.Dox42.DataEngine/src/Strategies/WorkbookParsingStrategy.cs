/*
 * Builds a one-row Workbook table from the workbook model and its temporary folder. It declares
 * all twelve columns first so that the row can be filled by name. The identity, localized title
 * and description, formatted creation and update dates, creator, version and folder path are
 * always written. The closing date, user, device id and closed flag are written only when
 * inspection information exists.
 */
using System;
using System.Data;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Platform.Core.Interfaces;
using garmeTro.Reporting.Dox42.DataEngine.Strategies;

namespace garmeTro.Reporting.Dox42.DataEngine.Strategies
{
    public class WorkbookParsingStrategy : IParsingStrategy
    {
        public DataTable DoStrategy(IWorkbookAccess workbookAccessSetup)
        {
            SopSetup setup = workbookAccessSetup.Model;
            // Creation and update dates pass through this formatter into string columns; the
            // closing date does not.
            DateParser dateParser = new DateParser();
            var table = new DataTable(TableFields.Workbook);

            table.Columns.Add(TableFields.Id, typeof(Guid));
            table.Columns.Add(TableFields.Title, typeof(string));
            table.Columns.Add(TableFields.Description, typeof(string));
            table.Columns.Add(TableFields.CreationDate, typeof(string));
            table.Columns.Add(TableFields.Creator, typeof(string));
            table.Columns.Add(TableFields.WorkbookVersion, typeof(string));
            table.Columns.Add(TableFields.UpdateDate, typeof(string));
            table.Columns.Add(TableFields.TempFolderPath, typeof(string));
            table.Columns.Add(TableFields.ClosedDate, typeof(string));
            table.Columns.Add(TableFields.User, typeof(string));
            table.Columns.Add(TableFields.DeviceId, typeof(string));
            table.Columns.Add(TableFields.IsClosed, typeof(bool));
            
            var row = table.NewRow();

            row[TableFields.Id] = setup.SopSettings.SopId;
            // The title is localized from SopSettings, while the description is localized from the
            // setup itself.
            row[TableFields.Title] = setup.SopSettings.GetLocalizedString(TableFields.Title);
            row[TableFields.Description] = setup.GetLocalizedString(TableFields.Description);

            row[TableFields.CreationDate] = dateParser.Format(setup.SopSettings.CreationDate);
            row[TableFields.Creator] = setup.SopSettings.Creator;
            row[TableFields.WorkbookVersion] = setup.SopSettings.SopVersion;
            row[TableFields.UpdateDate] = dateParser.Format(setup.SopSettings.UpdateDate);
            row[TableFields.TempFolderPath] = workbookAccessSetup.TemporaryFolderPath;

            // Without inspection information, ClosedDate, User, DeviceId and IsClosed stay DBNull.
            if (setup.InspectionInformation != null)
            {
                // A Closed value equal to default(DateTime) counts as having no closing date.
                if (setup.InspectionInformation.Closed == default(System.DateTime))
                {
                    row[TableFields.ClosedDate] = null;
                }
                else
                {
                    row[TableFields.ClosedDate] = setup.InspectionInformation.Closed;
                }
                row[TableFields.User] = setup.InspectionInformation.User;
                row[TableFields.DeviceId] = setup.InspectionInformation.DeviceId;
                row[TableFields.IsClosed] = setup.InspectionInformation.IsClosed;
            }

            // Exactly one row is added, whether or not inspection information was present.
            table.Rows.Add(row);

            return table;
        }

    }
}

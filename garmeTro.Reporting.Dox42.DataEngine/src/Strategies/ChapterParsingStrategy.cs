/*
 * Builds the chapter table: for each selected optional form, one row per chapter below it. Each
 * row holds the chapter Id, a title that depends on the print option, the raw print option, and
 * the form Id as ParentId, which groups chapters per form.
 */
using System;
using System.Data;
using System.Linq;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Platform.Core.Interfaces;

namespace garmeTro.Reporting.Dox42.DataEngine.Strategies
{
    public class ChapterParsingStrategy : IParsingStrategy
    {
        public DataTable DoStrategy(IWorkbookAccess workbookAccessSetup)
        {
            var model = workbookAccessSetup.Model;
            var dt = new DataTable(TableFields.Chapters);
            dt.Columns.Add(TableFields.Id, typeof(Guid));
            dt.Columns.Add(TableFields.Title, typeof(string));
            dt.Columns.Add(TableFields.PrintOption, typeof(string));
            dt.Columns.Add(TableFields.ParentId, typeof(Guid));

            foreach (var form in model.SelectedOptionalForms)
            {
                // References are updated before the form's chapters are enumerated.
                form.UpdateReferences();
                foreach (var chapter in form.GetDescendants().OfType<Chapter>())
                {
                    var row = dt.NewRow();

                    row[TableFields.Id] = chapter.Id;
                    // The title comes from SopParsingHelper, so it is empty when the print option
                    // hides it, e.g. Answered with no answered detail beneath.
                    row[TableFields.Title]  = new SopParsingHelper().GetTitleDependingOnPrintOptions(chapter);
                    row[TableFields.PrintOption]  = chapter.PrintOption;
                    row[TableFields.ParentId] = form.Id;
                    dt.Rows.Add(row);
                }
            }

            return dt;
        }
    }
}

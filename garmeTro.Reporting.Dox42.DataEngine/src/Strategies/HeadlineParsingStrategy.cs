/*
 * Builds the Headline table: for each selected optional form it refreshes the form's references
 * and adds one row per Headline descendant, with the title chosen by SopParsingHelper from the
 * headline's print options. The parent column takes the first Chapter on the headline's path, and
 * the group column ties a repeated headline to its parent. Further helpers create placeholder rows
 * keyed by a chapter or group Id, with print option Answered and no title. They are made for
 * observations that sit directly in a chapter, or in a group with no headline above them, and each
 * chapter or group is collected in a HashSet so it gets at most one such row.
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
    public class HeadlineParsingStrategy : IParsingStrategy
    {
        public DataTable DoStrategy(IWorkbookAccess workbookAccessSetup)
        {
            SopSetup model = workbookAccessSetup.Model;

            DataTable dataTable = new DataTable(TableFields.Headline);

            dataTable.Columns.Add(TableFields.Id, typeof (Guid));
            dataTable.Columns.Add(TableFields.Title, typeof(string));
            dataTable.Columns.Add(TableFields.PrintOption, typeof(string));
            dataTable.Columns.Add(TableFields.GroupId, typeof(Guid));
            dataTable.Columns.Add(TableFields.IsRepeatedHeadline, typeof(bool));
            dataTable.Columns.Add(TableFields.IsTableParent, typeof(bool));
            dataTable.Columns.Add(TableFields.ParentId, typeof(Guid));

            foreach (var optionalForm in model.SelectedOptionalForms)
            {
                optionalForm.UpdateReferences();
                ParseForm(optionalForm, dataTable);
            }

            return dataTable;
        }

        private void ParseForm(Form form, DataTable dt)
        {
            // No print-option filter is applied here, unlike the Answer and Question strategies,
            // so each Headline descendant becomes a row.
            foreach (var headline in form.GetDescendants().OfType<Headline>())
            {
                AddHeadline(headline, dt);
            }
        }   

        private void InsertDummyHeadlinesForDirectTableWithoutHeadlines(Form form, DataTable dt)
        {
            var table = new HashSet<Chapter>();

            foreach (var chapter in table)
            {
                AddDummyHeadlineForDirectChapters(chapter, dt);
            }
        }

        /// <summary>
        /// Finds observations whose direct parent is a Chapter and adds one placeholder row per
        /// distinct first Chapter on their paths.
        /// </summary>
        private void InsertDummyHeadlinesForDirectChapterObservations(Form form, DataTable dt)
        {
            HashSet<Chapter> parentChapters = new HashSet<Chapter>();
            var directChapterObservations = form.GetDescendants()
                                                .OfType<Observation>()
                                                .Where(x => x.GetParent() is Chapter);

            foreach (var directChapterObs in directChapterObservations)
            {
                parentChapters.Add(directChapterObs.GetPath().OfType<Chapter>().First());
            }

            foreach (var directChapterNode in parentChapters)
            {
                AddDummyHeadlineForDirectChapters(directChapterNode, dt);
            }
        }

        /// <summary>
        /// Selects observations with no Headline on their path but at least one Group, then adds
        /// one placeholder row per distinct first Group; two such observations under the same group
        /// yield a single row.
        /// </summary>
        private void InsertDummyHeadlinesForDirectChapterGroupsWithoutHeadlines(Form form, DataTable dt)
        {
            var parentGroups = new HashSet<Group>();
            var directGroupObservations = form.GetDescendants()
                                                .OfType<Observation>()
                                                .Where(x => x.GetPath().OfType<Headline>().Count() == 0 
                                                         && x.GetPath().OfType<Group>().Count() > 0);

            foreach (var observation in directGroupObservations)
            {
                parentGroups.Add(observation.GetPath().OfType<Group>().First());
            }

            foreach (var group in parentGroups)
            {
                AddDummyHeadlineForGroup(group, dt);
            }
        }

        /// <summary>
        /// Id and GroupId are the group's own Id and ParentId is the group's parent, while Title,
        /// IsRepeatedHeadline and IsTableParent stay DBNull; the Answered enum is stored in the
        /// string column as its member name.
        /// </summary>
        private void AddDummyHeadlineForGroup(Group group, DataTable dt)
        {
            var headlineRow = dt.NewRow();

            headlineRow[TableFields.Id] = group.Id;
            headlineRow[TableFields.PrintOption] = PrintOptions.PrintOptionEnumerable.Answered;
            headlineRow[TableFields.ParentId] = group.GetParent().Id;
            headlineRow[TableFields.GroupId] = group.Id;

            dt.Rows.Add(headlineRow);
        }

        /// <summary>
        /// Id, ParentId and GroupId all take the chapter's Id, and the remaining columns stay
        /// DBNull.
        /// </summary>
        private void AddDummyHeadlineForDirectChapters(Chapter chapter, DataTable dt)
        {
            var headlineRow = dt.NewRow();

            headlineRow[TableFields.Id] = chapter.Id;
            headlineRow[TableFields.PrintOption] = PrintOptions.PrintOptionEnumerable.Answered;
            headlineRow[TableFields.ParentId] = chapter.Id;
            headlineRow[TableFields.GroupId] = chapter.Id;

            dt.Rows.Add(headlineRow);
        }

        /// <summary>
        /// First() throws InvalidOperationException when no Chapter is on the headline's path, so
        /// each headline must sit below a chapter.
        /// </summary>
        private void AddHeadline(Headline headline, DataTable dt)
        {
            var path = headline.GetPath();
            var headlineRow = dt.NewRow();

            headlineRow[TableFields.Id] = headline.Id;
            headlineRow[TableFields.Title] = new SopParsingHelper().GetTitleDependingOnPrintOptions(headline);
            headlineRow[TableFields.PrintOption] = headline.PrintOption;
            headlineRow[TableFields.ParentId] = path.OfType<Chapter>().First().Id;
            headlineRow[TableFields.IsRepeatedHeadline] = headline.IsRepeated;
            headlineRow[TableFields.IsTableParent] = headline.IsRepeatable;
            // A repeated headline takes its parent's Id, so repeated headlines under one parent
            // share a GroupId; any other headline is its own group.
            headlineRow[TableFields.GroupId] = headline.IsRepeated ? headline.GetParent().Id : headlineRow[TableFields.GroupId] = headline.Id;

            dt.Rows.Add(headlineRow);
        }
    }
}

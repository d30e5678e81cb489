/*
 * Turns the nodes of a SOP form into DataTable content for reporting. For a single form,
 * GetTypedDataTableFromForm builds one wide row: each observation outside a repeated headline gets
 * a column named by its slash-joined path and filled with its answer text, and each repeatable
 * headline gets an ID column. Repeated lines are handled separately. GetRepeatedLinesFromForm
 * collects them from a "Time Sheet" form and the selected optional forms. FillTableFromForm then
 * writes one row per repeated headline into numbered column slots created by
 * CreateDefaultAmountOfColumns. Forms have UpdateReferences called before their descendants are
 * walked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using PrintOptions = garmeTro.Core.Entities.Sop.Nodes.PrintOptions;
using garmeTro.Reporting.Dox42.DataEngine.Strategies;

namespace garmeTro.Reporting.Dox42.DataEngine
{
    public class SopParsingHelper
    {
        /// <summary>
        /// Builds the answer text of one observation. It is empty when there are no answered
        /// details. Otherwise each answered detail becomes its localized title for selection
        /// fields, a parsed date for date-time fields, or its raw value, and several results are
        /// joined with ", ", so answers "A" and "B" give "A, B".
        /// </summary>
        public string GetSingleAnswerValue(Observation observation)
        {
            NodeCollection answers = observation.GetAnsweredDetails();
            if (answers == null || answers.Count == 0 ) return string.Empty;
            var isSelectionFieldType = observation.FieldType is SelectionFieldType;
            var values = answers.OfType<ObservationDetail>().Select(answer =>
            {
                if (isSelectionFieldType)
                {
                    // Selection titles are looked up through the root form, so an observation
                    // whose root is not a Form throws here instead of returning text.
                    var form = observation.GetRoot() as Form;
                    if (form == null) throw new ApplicationException("Root for an Observation must be a Form.");
                    return form.GetLocalizedString(answer, TableFields.Title);
                }
                if (observation.FieldType is FieldTypeDateTime) return ParseDateType(answer);
                return answer.Value;
            }).ToList();
            if (values.Count == 1) return values[0];
            return string.Join(", ", values);
        }

        public string ParseDateType(ObservationDetail answer)
        {
            var dateParser = new DateParser();
            return dateParser.Parse(answer.Value);
        }

        /// <summary>
        /// The column name is the Name of each node returned by GetPath, in that order, joined by
        /// "/".
        /// </summary>
        public string GetFullPath(Node observation)
        {
            var root = (Form)(observation.GetRoot());
            return string.Join("/", observation.GetPath().Select(x => x.Name));
        }

        /// <summary>
        /// Adds exactly one row to dt and returns the same table instance. Observation columns are
        /// created before repeatable-headline ID columns, and the row joins the table only after
        /// both have filled it.
        /// </summary>
        public DataTable GetTypedDataTableFromForm(Form form, DataTable dt)
        {
            var row = dt.NewRow();
            // References are updated before the column builders read descendants and paths.
            form.UpdateReferences();
            CreateColumnForEveryObservation(dt, form, row);
            CreateColumForEveryRepeatedHeadline(dt, form, row);
            dt.Rows.Add(row);

            return dt;
        }

        /// <summary>
        /// Always returns the localized title, Answered returns it only under the condition below,
        /// and any other print option yields an empty string.
        /// </summary>
        public string GetTitleDependingOnPrintOptions(Node node)
        {
            var title = string.Empty;
            switch (node.PrintOption)
            {
                case PrintOptions.PrintOptionEnumerable.Always:
                    title = node.GetLocalizedString(TableFields.Title);
                    break;
                case PrintOptions.PrintOptionEnumerable.Answered:
               
                    var descendants = node.GetDescendants()
                    .OfType<ObservationDetail>().ToList();
                    // Answered prints the title only when at least one detail below the node is
                    // answered.
                    if(descendants.Any(x => x.IsAnswered()))
                        title = node.GetLocalizedString(TableFields.Title);
                    break;
            }
            return title;
        }

        /// <summary>
        /// Collects repeated lines of type T: the repeatable ones from the form titled "Time Sheet"
        /// (matched case-insensitively, and SingleOrDefault throws if several forms match), plus
        /// each T from every selected optional form that is not itself repeated. Union drops
        /// duplicates under T's equality.
        /// </summary>
        public IEnumerable<T> GetRepeatedLinesFromForm<T>(SopSetup sopSetup) where T : TableBase, new()
        {
            IEnumerable<T> descendants = new List<T>();
            var timeSheetForm =
                sopSetup.AvailableForms.SingleOrDefault(f => f.GetLocalizedString(f, TableFields.Title).Equals("Time Sheet", StringComparison.InvariantCultureIgnoreCase));
            if (timeSheetForm != null)
            {
               timeSheetForm.UpdateReferences();
               // The IsRepeatable filter runs after the union with the still empty list, so it
               // applies only to the time sheet's lines.
               descendants = timeSheetForm.GetDescendants().OfType<T>().Union(descendants).Where(x => x.IsRepeatable).ToList();
            }

            foreach (var selectedOptionalForm in sopSetup.SelectedOptionalForms)
            {
                selectedOptionalForm.UpdateReferences();

                descendants = descendants.Union(selectedOptionalForm.GetDescendants().OfType<T>().Where(x => !x.IsRepeated)).ToList();
            }
            return descendants;
        }

        /// <summary>
        /// Each repeated headline of each line becomes one row, built from the headline's children
        /// and tagged with that line as parent.
        /// </summary>
        public void FillTableFromForm<T>(IEnumerable<T> repeatedLines, DataTable dt) where T : TableBase, new()
        {
            foreach (var repeatedLine in repeatedLines)
            {
                foreach (var repeatedHeadline in repeatedLine.RepeatedHeadlines)
                    CreateRowFromObservationDetails(dt, repeatedHeadline.Children, repeatedLine);
            }
        }

        /// <summary>
        /// Adds 26 columns with suffixes 0 through 25 inclusive, matching the node indexes written
        /// by CreateRowFromObservationDetails.
        /// </summary>
        public void CreateDefaultAmountOfColumns(DataTable dt)
        {
            for (int i = 0; i <= 25; i++)
            {
                dt.Columns.Add($"{TableFields.Column}{i}");
            }
        }

        /// <summary>
        /// Column i holds the answers of the node at index i, so a non-observation node leaves its
        /// slot empty, and an index above 25 has no default column.
        /// </summary>
        public void CreateRowFromObservationDetails(DataTable dt, NodeCollection nodes, Node repeatedLine)
        {
            var row = dt.NewRow();

            for (int i = 0; i < nodes.Count(); i++)
            {
                Observation observation = nodes[i] as Observation;
                if (observation == null) continue;

                foreach (ObservationDetail answer in observation.Children)        
                {
                    if (answer == null) continue;
                    var answerText = answer.Value;
                    // Selection fields contribute only their selected options, written as
                    // localized titles.
                    if (observation.FieldType is SelectionFieldType)
                    {
                        if (!answer.IsSelected) continue;
                        answerText = answer.GetLocalizedString(TableFields.Title);
                    }
                    // Several answers for one observation are stacked in the same cell, separated
                    // by CRLF.
                    row[$"{TableFields.Column}{i}"] = string.IsNullOrEmpty(row[$"{TableFields.Column}{i}"].ToString()) ?
                        answerText : $"{row[$"{TableFields.Column}{i}"]}\r\n{answerText}";
                }        
            }

            // RowNumber counts the rows already added for the same parent plus one, so a line's
            // first row gets 1 and its second gets 2. Every existing row must hold a parseable
            // ParentId for this count.
            row[TableFields.RowNumber] = dt.Rows.Cast<DataRow>().Where(x => Guid.Parse(x[TableFields.ParentId].ToString()) == repeatedLine.Id).Count() + 1;
            row[TableFields.ParentId] = repeatedLine.Id;
            dt.Rows.Add(row);
        }

        public void CreateColumnForEveryObservation(DataTable dt, Form form, DataRow row)
        {
            foreach (var o in form.GetDescendants().OfType<Observation>())
            {
                // Observations under a repeated headline are skipped, because repeated lines fill
                // their own table.
                if (o.GetPath().OfType<Headline>().Any(x => x.IsRepeated)) continue;
                var title = GetFullPath(o);
                var isSelectionFieldType = o.FieldType is SelectionFieldType;
                // Selection fields get an extra "_AnswerID" column holding the observation Id. If
                // that column already exists, the whole observation is skipped, its value column
                // included.
                if (isSelectionFieldType)
                {
                    title += "_AnswerID";
                    if (dt.Columns.Contains(title)) continue;
                    dt.Columns.Add(title);
                    row[title] = o.Id;
                    title = GetFullPath(o);
                }

                // When a value column with this path already exists, the observation Id is
                // appended so the new column name stays unique.
                if (dt.Columns.Contains(title)) title += o.Id;

                dt.Columns.Add(title);
                row[title] = GetSingleAnswerValue(o);
            }
        }

        /// <summary>
        /// Adds one ".RepeatableHeadlineID" column per repeatable headline path, holding that
        /// headline's Id; when paths repeat, the first headline wins.
        /// </summary>
        public void CreateColumForEveryRepeatedHeadline(DataTable dt, Form form, DataRow row)
        {
            foreach (var headline in form.GetDescendants().OfType<Headline>())
            {
                if (headline.IsRepeatable)
                {
                    var title = GetFullPath(headline);
                    title += ".RepeatableHeadlineID";
                    if (dt.Columns.Contains(title)) continue;
                    dt.Columns.Add(title);
                    row[title] = headline.Id;
                }
            }
        }
    }
}

/*
 * Builds the Question table: for each selected optional form it refreshes references, keeps the
 * Observation descendants whose print option allows printing, and writes one row each. The nesting
 * level is the number of Observations on the path minus one, and that number also drives an
 * arrow-like indentation string. Titles are localized through the form, and the parent link
 * prefers the first Headline on the path, else the first Chapter.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using PrintOptions = garmeTro.Core.Entities.Sop.Nodes.PrintOptions;
using garmeTro.Platform.Core.Interfaces;
using Observation = garmeTro.Core.Entities.Sop.Nodes.Observation;

namespace garmeTro.Reporting.Dox42.DataEngine.Strategies
{
    public class QuestionParsingStrategy : IParsingStrategy
    {
        public DataTable DoStrategy(IWorkbookAccess workbookAccessSetup)
        {
            SopSetup model = workbookAccessSetup.Model;

            DataTable dataTable = new DataTable(TableFields.Question);

            dataTable.Columns.Add(TableFields.Id, typeof (Guid));
            dataTable.Columns.Add(TableFields.Title, typeof (string));
            dataTable.Columns.Add(TableFields.NestingLevel, typeof (string));
            dataTable.Columns.Add(TableFields.Indentation, typeof (string));
            dataTable.Columns.Add(TableFields.IsMandatory, typeof (string));
            dataTable.Columns.Add(TableFields.PrintOption, typeof (string));
            dataTable.Columns.Add(TableFields.ParentId, typeof (Guid));
            dataTable.Columns.Add(TableFields.FieldType, typeof (string));

            foreach (var optionalForm in model.SelectedOptionalForms)
            {
                optionalForm.UpdateReferences();
                var observations = optionalForm.GetDescendants(NodeFilter, SubNodeFilter)
                                                             .OfType<Observation>();

                foreach (Observation observation in observations)
                {
                    var path = observation.GetPath();
                    DataRow dataTableRow = dataTable.NewRow();
                    // A path holding two Observations gives nesting level 1, which
                    // IndentationStringBuilder turns into "=>".
                    var nestingLevel = path.OfType<Observation>().Count() - 1;

                    dataTableRow[TableFields.Id] = observation.Id;
                    dataTableRow[TableFields.Title] = optionalForm.GetLocalizedString(observation, TableFields.Title);
                    // NestingLevel, Indentation and IsMandatory are string columns, so the int and
                    // the bool are stored as text.
                    dataTableRow[TableFields.NestingLevel] = nestingLevel;
                    dataTableRow[TableFields.Indentation] = IndentationStringBuilder("=>", nestingLevel);
                    dataTableRow[TableFields.IsMandatory] = observation.IsMandatory;
                    dataTableRow[TableFields.PrintOption] = observation.PrintOption;
                    // ParentId stays DBNull when neither a headline nor a chapter is on the path.
                    var parent = GetParentNodeForObservation(path);
                    if (parent != null)
                        dataTableRow[TableFields.ParentId] = parent.Id;
                    dataTableRow[TableFields.FieldType] = observation.FieldType.FieldTypeIdentifier;

                    dataTable.Rows.Add(dataTableRow);
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Repeats the first character count times, then appends the second character once when
        /// count is positive and one exists; with "=&gt;", 0 gives an empty string, 1 gives "=&gt;"
        /// and 3 gives "===&gt;". A null or whitespace-only pattern returns null.
        /// </summary>
        private string IndentationStringBuilder(string indentationString, int count)
        {
            if (string.IsNullOrWhiteSpace(indentationString)) return null;
            var sb = new StringBuilder().Append(indentationString.FirstOrDefault(), count);
            if (count > 0 && indentationString.Count() > 1)
                sb.Append(indentationString[1]);
            return sb.ToString();
        }

        /// <summary>
        /// Returns null when neither a Headline nor a Chapter is on the path.
        /// </summary>
        private Node GetParentNodeForObservation(System.Collections.Generic.IEnumerable<Node> path)
        {
            if (path.OfType<Headline>().FirstOrDefault() != null)
                return path.OfType<Headline>().FirstOrDefault();
            if (path.OfType<Chapter>().FirstOrDefault() != null)
                return path.OfType<Chapter>().FirstOrDefault();
            return null;
        }

        /// <summary>
        /// Accepts every sub-node, so the selection is made by NodeFilter.
        /// </summary>
        private bool SubNodeFilter(Node subNode)
        {
            return true;
        }

        /// <summary>
        ///     Lambda filter implementation
        /// </summary>
        private bool NodeFilter(Node node)
        {
            // Same print-option rule as the Answer strategy, applied to Observations: Always
            // passes, Answered passes only once IsAnswered() is true, and anything else is
            // excluded.
            var observation = node as Observation;

            if (observation == null)
                return false;

            if (observation.PrintOption == PrintOptions.PrintOptionEnumerable.Always)
                return true;

            if (observation.PrintOption == PrintOptions.PrintOptionEnumerable.Answered &&
                observation.IsAnswered())
                return true;

            return false;
        }
    }
}

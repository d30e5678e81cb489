/*
 * Builds the Answer table: for each selected optional form it refreshes the form's references,
 * collects the ObservationDetail descendants that pass the print-option filter, and writes one row
 * per detail. Several columns come from the detail's parent, which is cast to Observation, so each
 * detail reaching the loop needs an Observation parent or the cast throws InvalidCastException.
 * The Value column depends on the parent's field type, and for picture answers it is a path built
 * under the workbook's temporary folder by the injected file-system service.
 */
using System;
using System.Data;
using System.Linq;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using PrintOptions = garmeTro.Core.Entities.Sop.Nodes.PrintOptions;
using garmeTro.Core.Services;
using garmeTro.Platform.Core.Interfaces;
using Observation = garmeTro.Core.Entities.Sop.Nodes.Observation;

namespace garmeTro.Reporting.Dox42.DataEngine.Strategies
{
    public class AnswerParsingStrategy : IParsingStrategy
    {
        /// <summary>
        /// Used only to build picture paths in GetDetailValue.
        /// </summary>
        readonly IFileSystemService _fileSystem;

        public AnswerParsingStrategy(IFileSystemService fileSystem)
        {
            _fileSystem = fileSystem;
        }

        public DataTable DoStrategy(IWorkbookAccess workbookAccessSetup)
        {
            SopSetup model = workbookAccessSetup.Model;

            DataTable dataTable = new DataTable(TableFields.Answer);

            dataTable.Columns.Add(TableFields.Id, typeof (Guid));
            dataTable.Columns.Add(TableFields.Value, typeof (string));
            // IsSelected, Selectable and PrintOption are string columns, so the bool and enum
            // values assigned below are stored as their text, for example "True" or the enum
            // member name.
            dataTable.Columns.Add(TableFields.IsSelected, typeof (string));
            dataTable.Columns.Add(TableFields.Selectable, typeof (string));
            dataTable.Columns.Add(TableFields.PrintOption, typeof (string));
            dataTable.Columns.Add(TableFields.ParentId, typeof (Guid));
            dataTable.Columns.Add(TableFields.FieldType, typeof (string));
            dataTable.Columns.Add(TableFields.TemplateName, typeof (string));
            dataTable.Columns.Add(TableFields.LikelihoodToFail, typeof (double));
            dataTable.Columns.Add(TableFields.PriorityFactor, typeof (double));
            dataTable.Columns.Add(TableFields.Rating, typeof (double));

            foreach (var optionalForm in model.SelectedOptionalForms)
            {
                optionalForm.UpdateReferences();
                // NodeFilter keeps only details that should print, and OfType narrows the result
                // so the loop can read detail-only members.
                var details = optionalForm.GetDescendants(NodeFilter, SubNodeFilter).OfType<ObservationDetail>();
                
                foreach (ObservationDetail detail in details)
                {
                    DataRow dataTableRow = dataTable.NewRow();

                    dataTableRow[TableFields.Id] = detail.Id;
                    dataTableRow[TableFields.Value] = GetDetailValue(detail, workbookAccessSetup);
                    dataTableRow[TableFields.IsSelected] = detail.IsSelected;
                    // True when the parent's field type is a SelectionFieldType or derives from
                    // it, the same test GetDetailValue uses to pick the localized title.
                    dataTableRow[TableFields.Selectable] = ((Observation) detail.GetParent()).FieldType is SelectionFieldType;
                    dataTableRow[TableFields.PrintOption] = detail.PrintOption;
                    // Links the answer to its question, since the Question table uses the
                    // Observation's Id as its row Id.
                    dataTableRow[TableFields.ParentId] = detail.GetParent().Id;
                    dataTableRow[TableFields.FieldType] = ((Observation) detail.GetParent()).FieldType.FieldTypeIdentifier;
                    dataTableRow[TableFields.TemplateName] = GetTemplateName(detail);
                    dataTableRow[TableFields.LikelihoodToFail] = detail.LikelihoodToFail;
                    dataTableRow[TableFields.PriorityFactor] = detail.PriorityFactor;
                    dataTableRow[TableFields.Rating] = detail.Rating;

                    dataTable.Rows.Add(dataTableRow);
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Any field type matching none of the three checks gets "Default".
        /// </summary>
        private object GetTemplateName(ObservationDetail observationDetail)
        {
            FieldTypeBase fieldType = ((Observation) observationDetail.GetParent()).FieldType;

            if (fieldType is FieldTypeTakePicture) return "Picture";
            if (fieldType is FieldTypeMakeObservation) return "Findings";
            if (fieldType is FieldTypeYesNo) return "YesNo";
            return "Default";
        }

        /// <summary>
        /// Checks the parent's field type in order: selection fields give the localized title,
        /// falling back to the plain Title when the lookup throws ArgumentException; date fields
        /// are formatted by SopParsingHelper; picture fields give a file path; anything else
        /// returns the raw Value.
        /// </summary>
        private string GetDetailValue(ObservationDetail observationDetail, IWorkbookAccess access)
        {
            FieldTypeBase fieldType = ((Observation) observationDetail.GetParent()).FieldType;

            if (fieldType is SelectionFieldType)
            {
                try
                {
                    return observationDetail.GetLocalizedString(TableFields.Title);
                }
                catch (ArgumentException)
                {
                    return observationDetail.Title;
                }
            }

            if (fieldType is FieldTypeDateTime) {
                return new SopParsingHelper().ParseDateType(observationDetail);
            }

            // "pictures" is combined with the stored file name first, then the temporary folder is
            // put in front, so a Value of a.jpg ends up under TemporaryFolderPath, then pictures,
            // then a.jpg.
            if (fieldType is FieldTypeTakePicture)
                return _fileSystem.PathCombine(access.TemporaryFolderPath, _fileSystem.PathCombine("pictures", observationDetail.Value));
            
            return observationDetail.Value;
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
            // Non-details are rejected; a detail passes when its print option is Always, or
            // Answered and IsAnswered() is true, while any other print option excludes it.
            var observationDetail = node as ObservationDetail;

            if (observationDetail == null)
                return false;

            if (observationDetail.PrintOption == PrintOptions.PrintOptionEnumerable.Always)
                return true;

            if (observationDetail.PrintOption == PrintOptions.PrintOptionEnumerable.Answered &&
                observationDetail.IsAnswered())
                return true;

            return false;
        }
    }
}

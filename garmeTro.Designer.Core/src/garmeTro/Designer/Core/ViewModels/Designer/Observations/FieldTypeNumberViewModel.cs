/*
 * Lets the property grid edit how many decimal places a numeric question field allows. Every
 * change goes through the undo/redo service, and the property is added to the descriptions the
 * base class already lists.
 */
namespace garmeTro.Designer.Core.ViewModels.Designer.Observations
{
    using System.Collections.Generic;
    using System.Linq;

    using App2;

    using garmeTro.Core.Entities.Sop.Nodes;
    using garmeTro.Designer.Core.ViewModels.Forms.FieldTypes;

    public class FieldTypeNumberViewModel : OpenQuestionFieldTypeViewModelBase<FieldTypeNumber>
    {
        public FieldTypeNumberViewModel(ViewModels.Forms.NodeViewModels.IQuestionNodeViewModel viewModel, Services.FieldTypes.IFieldTypeViewModelRegistry registry)
            : base(viewModel, registry)
        {
        }

        public int DecimalPlaces
        {
            get
            {
                return TypedFieldType.DecimalPlaces;
            }

            set
            {
                // An unchanged value returns early, so no command is created for it.
                if (TypedFieldType.DecimalPlaces == value)
                {
                    return;
                }

                // This is captured before the command is built because the undo delegate must
                // restore the value from before the change; reading the property inside that
                // delegate would give the new value.
                var oldValue = TypedFieldType.DecimalPlaces;

                // The first delegate applies the new value and the second puts back oldValue; the
                // change is handed to UndoRedoService rather than written to the field type
                // directly.
                var command = new RelayCommand(
                        "TXT_HINT_DECIMAL_PLACES",
                        delegate
                            {
                                TypedFieldType.DecimalPlaces = value;
                            },
                            delegate
                            {
                                TypedFieldType.DecimalPlaces = oldValue;
                            },
                            null);

                UndoRedoService.ExecuteCommand(command, null);
            }
        }

        public override IEnumerable<PropertyDescription> GetPropertyDescriptions()
        {
            var baseResult = base.GetPropertyDescriptions();

            var result = new List<PropertyDescription>
                {
                    new PropertyDescription(typeof(FieldTypeNumberViewModel))
                        {
                            PropertyName = "DecimalPlaces",
                            PropertyPath = "DecimalPlaces",
                            Description = "TXT_HINT_DECIMAL_PLACES",
                            DisplayName = "TXT_DECIMAL_PLACES",
                            GroupName = "Group0Name",
                            IsExpanded = false,
                            IsReadonly = false,
                            OrderIndex = 12,
                            PropertyType = typeof(int)
                        }
                };

            // Base descriptions come first, followed by the DecimalPlaces entry at order index 12
            // in Group0Name.
            return baseResult.Concat(result);
        }
    }
}

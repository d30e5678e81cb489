/*
 * Presents an Observation node in the designer and hands most structural rules to a field-type
 * view model that the registry creates from the observation's field type. The mandatory and
 * read-only flags change only through undoable RelayCommands run by the undo/redo service, each
 * holding both the new and the previous value. Child types, add and delete checks and
 * property-grid entries combine the base behaviour with the field type's answers. The field type's
 * property paths are prefixed so the grid binds through FieldType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App2;
using garmeTro.Core;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.Services;
using garmeTro.Designer.Core.Services.FieldTypes;
using garmeTro.Designer.Core.ViewModels.Core;
using garmeTro.Designer.Core.ViewModels.Forms.FieldTypes;
using garmeTro.Designer.Core.ViewModels.MindMap;

namespace garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels
{
    public class QuestionNodeViewModel : LocalizedNodeViewModel, IQuestionNodeViewModel, INodeStateTracker
    {
        private readonly IFieldTypeViewModelRegistry _fieldTypeViewModelRegistry;
        private readonly IStateService _stateService;
        private IFieldTypeViewModel _fieldType;

        /// <summary>
        /// The base constructor runs before the type check below. A node that is not an Observation
        /// throws InvalidOperationException naming both types.
        /// </summary>
        public QuestionNodeViewModel(LocalizedNode node, IStateService stateService,
            IFieldTypeViewModelRegistry fieldTypeViewModelRegistry)
            : base(node, createChildViewModels: true)
        {
            _stateService = stateService;
            _fieldTypeViewModelRegistry = fieldTypeViewModelRegistry;
            var obsNode = node as Observation;
            if (obsNode == null)
            {
                throw new InvalidOperationException(
                    $"Trying to connect node of type '{node.GetType().FullName}' to '{GetType().FullName}'.");
            }

            // The registry receives this view model along with the field type. Assigning through
            // the setter also raises FieldType and refreshes the property descriptions.
            FieldType = _fieldTypeViewModelRegistry.CreateViewModel(obsNode.FieldType, this);
        }

        public bool IsMandatory
        {
            get { return Observation.IsMandatory; }
            set
            {
                // An unchanged value returns without building or executing a command.
                if (value == Observation.IsMandatory)
                {
                    return;
                }

                // The previous value is captured before execution so undo can restore it. For
                // example, going from false to true executes IsMandatory = true, and undo sets it
                // back to false.
                var oldValue = Observation.IsMandatory;
                var action = new RelayCommand("IsMandatory",
                    o => Observation.IsMandatory = value,
                    o => Observation.IsMandatory = oldValue, null);
                // The flag changes only when the service executes the command, not in this setter
                // directly.
                UndoRedoService.ExecuteCommand(action, null);
            }
        }

        public bool IsReadOnly
        {
            get { return Observation.IsReadOnly; }
            set
            {
                if (value == Observation.IsReadOnly)
                {
                    return;
                }

                // This uses the same undoable pattern as IsMandatory, applied to
                // Observation.IsReadOnly.
                var oldValue = Observation.IsReadOnly;
                var action = new RelayCommand("IsReadOnly",
                    o => Observation.IsReadOnly = value,
                    o => Observation.IsReadOnly = oldValue, null);
                UndoRedoService.ExecuteCommand(action, null);
            }
        }

        public IFieldTypeViewModel FieldType
        {
            get { return _fieldType; }
            set
            {
                if (_fieldType == value)
                {
                    return;
                }

                _fieldType = value;
                RaisePropertyChanged(() => FieldType);
                // The description list includes the field type's own entries, so replacing
                // FieldType requires the grid to rebuild it.
                OnPropertyDescriptionsChanged();
            }
        }

        public Observation Observation
        {
            // The cast holds for the node given to the constructor, which was checked to be an
            // Observation.
            get { return (Observation) Node; }
        }

        /// <inheritdoc />
        public override Type[] GetValidChildTypes()
        {
            // The field type decides between questions and observation details as children. The
            // result is always exactly one of the two.
            if (FieldType.AllowsQuestionsAsChildren)
            {
                return new[]
                {
                    typeof (Observation)
                };
            }
            else
            {
                return new[]
                {
                    typeof (ObservationDetail)
                };
            }
        }

        public override IEnumerable<PropertyDescription> GetPropertyDescriptions()
        {
            // The base descriptions come first in the result, followed by the entries built here.
            var list = base.GetPropertyDescriptions();
            List<PropertyDescription> descriptions = new List<PropertyDescription>();
            descriptions.Add(new PropertyDescription(typeof (QuestionNodeViewModel))
            {
                PropertyName = nameof(IsMandatory),
                PropertyPath = nameof(IsMandatory),
                Description = "Determines whether the user always has to specify a value after creation. If this is set to false" +
                              "the use can also leave it empty and a variable using this node will have the state 'Unknown'.",
                DisplayName = "Is mandatory",
                GroupName = Constants.GroupOptions,
                IsExpanded = false,
                IsReadonly = false,
                OrderIndex = 9,
                PropertyType = typeof (bool)
            });
            descriptions.Add(new PropertyDescription(typeof (QuestionNodeViewModel))
            {
                PropertyName = nameof(IsReadOnly),
                PropertyPath = nameof(IsReadOnly),
                Description = "Determines whether the user always has to specify a value after creation. If this is set to false" +
                              "the use can also leave it empty and a variable using this node will have the state 'Unknown'.",
                DisplayName = "Is read only",
                GroupName = Constants.GroupOptions,
                IsExpanded = false,
                IsReadonly = false,
                OrderIndex = 10,
                PropertyType = typeof (bool)
            });
            // Description is registered against MindMapNodeViewModelBase and edited with the
            // localized single-line template.
            descriptions.Add(new PropertyDescription(typeof (MindMapNodeViewModelBase))
            {
                PropertyName = nameof(Description),
                PropertyPath = nameof(Description),
                Description = "Description of the question node.",
                DisplayName = nameof(Description),
                GroupName = Constants.GroupOptions,
                IsExpanded = false,
                IsReadonly = false,
                OrderIndex = 6,
                PropertyType = typeof (string),
                DataTemplateKey = "LocalizedMonolineStringTemplate"
            });
            // ToList fixes the items, so the path edits below apply to the same objects that are
            // added.
            var fieldTypeDescriptions = FieldType.GetPropertyDescriptions().ToList();
            foreach (var desc in fieldTypeDescriptions)
            {
                // The path is prefixed so the grid binds through this view model. For example, a
                // field-type path "Options" becomes "FieldType.Options".
                desc.PropertyPath = $"FieldType.{desc.PropertyPath}";
            }
            descriptions.AddRange(fieldTypeDescriptions);
            return list.Concat(descriptions);
        }

        public override void OnCreated()
        {
            base.OnCreated();
            // The field type is notified only after the base has finished its own creation step.
            FieldType.OnCreated();
        }

        public override bool CanAddChildren()
        {
            // Whether children can be added depends only on the field type.
            return FieldType.CanAddChildren();
        }

        public override bool CanAdd(MindMapNodeViewModelBase droppedNode, bool copy, int index = -1)
        {
            // A base refusal wins before the field type is asked.
            bool canAdd = base.CanAdd(droppedNode, copy, index);
            if (!canAdd)
            {
                return canAdd;
            }
            return FieldType.CanAdd(droppedNode, copy, index);
        }

        public override bool CanDelete(IMindmapOperationContext context)
        {
            bool canDelete = base.CanDelete(context);
            if (!canDelete)
            {
                return canDelete;
            }
            // The field type gets the final say and receives this node along with the mindmap
            // context.
            return FieldType.CanDelete(this, context);
        }
    }
}

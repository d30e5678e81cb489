/*
 * Edits the settings of a make-observation field type: whether findings are filtered and which
 * findings are available. Two extra property grid entries are bound to FilterFindings and
 * AvailableFindings. ExistingFindings builds one nested selectable item per finding in the current
 * workbook and merges them into a kept list. It also drops available ids whose finding has left
 * the workbook. Each item reads its selection from AvailableFindings and changes it through
 * undoable commands on this view model's undo/redo service.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Interfaces;
using garmeTro.Core.Presentation.PropertyGrid;
using garmeTro.Designer.Core.Services.FieldTypes;
using garmeTro.Designer.Core.ViewModels.Core;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;

using App2;

namespace garmeTro.Designer.Core.ViewModels.Forms.FieldTypes
{
    public class FieldTypeMakeObservationViewModel : OpenQuestionFieldTypeViewModelBase<FieldTypeMakeObservation>, INodeStateTracker
    {
        private readonly IStateService _stateService;

        /// <summary>
        /// Kept between reads of ExistingFindings so that items matching a finding still in the
        /// workbook stay the same instances; each read replaces it with a sorted copy.
        /// </summary>
        private IList<SelectableFindingViewModel> _itemsSource = new List<SelectableFindingViewModel>();

        public FieldTypeMakeObservationViewModel(IQuestionNodeViewModel viewModel, IStateService stateService, IFieldTypeViewModelRegistry registry)
            : base(viewModel, registry)
        {
            _stateService = stateService;
        }

        public IList<Guid> AvailableFindings
        {
            get
            {
                if (TypedFieldType == null)
                {
                    return null;
                }

                return TypedFieldType.AvailableFindings;
            }
        }

        public bool FilterFindings
        {
            get
            {
                return this.TypedFieldType.FilterFindings;
            }
            set
            {
                // Returns early when the value is unchanged, so no command reaches the undo stack
                // for a no-op.
                if (this.TypedFieldType.FilterFindings == value)
                {
                    return;
                }

                // The old value is captured for the undo action, and value is captured for the do
                // action.
                var oldvalue = this.TypedFieldType.FilterFindings;
                var cmd = new RelayCommand("Changing setting",
                    o =>
                    {
                        TypedFieldType.FilterFindings = value;
                    },
                    o =>
                    {
                        TypedFieldType.FilterFindings = oldvalue;
                    },
                    null);

                this.UndoRedoService.ExecuteCommand(cmd, null);
                
                // Raised after the command executes; on undo and redo the field type's own change
                // notification reaches the view through the base class's field type relay.
                RaisePropertyChanged(() => FilterFindings);
            }
        }

        public IList<SelectableFindingViewModel> ExistingFindings
        {
            get
            {
                // Each read builds a fresh item for every workbook finding; these are compared
                // with the kept items by finding Id through the overridden Equals and GetHashCode.
                List<SelectableFindingViewModel> existing = _stateService.CurrentWorkbook.AvailableFindings.Select(finding => new SelectableFindingViewModel(finding, this, this)).ToList();

                // Maintain existing items list when available.
                var deleted = _itemsSource.Except(existing).ToList();
                // With kept items {A, B} and workbook findings {B, C}, A is removed here and C is
                // added below, leaving the old B instance plus a new C.
                foreach (var item in deleted)
                {
                    _itemsSource.Remove(item);
                }

                var newItems = existing.Except(_itemsSource).ToList();
                foreach (var item in newItems)
                {
                    _itemsSource.Add(item);
                }

                // Ids of findings no longer in the workbook are removed straight from the list,
                // outside the undo/redo service.
                if (this.AvailableFindings!=null)
                {
                    // ToList takes a snapshot first, because removing from AvailableFindings while
                    // enumerating it would throw.
                    var deletedAvailables = this.AvailableFindings.Except(existing.Select(finding=>finding.Id)).ToList();
                    foreach (var item in deletedAvailables)
                    {
                        this.AvailableFindings.Remove(item);
                    }
                }

                // Sorting by Title creates a new list on every read, so callers get a different
                // list instance each time.
                this._itemsSource = _itemsSource.OrderBy(finding => finding.Title).ToList();
                return this._itemsSource;
            }
        }

        /// <summary>
        /// Appends the two settings entries to the base descriptions, at OrderIndex 11 and 12;
        /// PropertyPath names the property of this view model that each entry binds to.
        /// </summary>
        public override IEnumerable<PropertyDescription> GetPropertyDescriptions()
        {
            var descriptions = base.GetPropertyDescriptions();

            var additionalDescriptions = new List<PropertyDescription>
                                             {
                                                 new PropertyDescription(typeof(FieldTypeMakeObservationViewModel))
                                                     {
                                                         PropertyName = "FilterFindings",
                                                         PropertyPath = "FilterFindings",
                                                         DisplayName = "CaptureMask_FilterFindings",
                                                         Description = "CaptureMask_FilterFindings_Description",
                                                         GroupName = PropertyGridGroups.Settings,
                                                         IsExpanded = false,
                                                         IsReadonly = false,
                                                         OrderIndex = 11,
                                                         PropertyType = typeof(bool)
                                                     },
                                                     new PropertyDescription(typeof(FieldTypeMakeObservationViewModel))
                                                     {
                                                         PropertyName = "AvailableFindings",
                                                         PropertyPath = "AvailableFindings",
                                                         DisplayName = "CaptureMask_AvailableFindings",
                                                         Description = "CaptureMask_AvailableFindings_Description",
                                                         GroupName = PropertyGridGroups.Settings,
                                                         IsExpanded = false,
                                                         IsReadonly = false,
                                                         OrderIndex = 12,
                                                         PropertyType = typeof(IList<Guid>),
                                                         DataTemplateKey = FindingDataTemplateResourceKey.AvailableFindings
                                                     }
                                             };

            return descriptions.Concat(additionalDescriptions);
        }

        /// <summary>
        /// Public so that nested items can reach the same undo/redo service as this view model,
        /// which they receive as their INodeStateTracker.
        /// </summary>
        public IUndoRedoService UndoRedoService
        {
            get { return base.UndoRedoService; }
        }

        /// <summary>
        /// One selectable finding in the property grid; its selection state lives only in the
        /// parent's AvailableFindings, not in the item.
        /// </summary>
        public class SelectableFindingViewModel : LocalizedViewModel, ISelectable
        {
            private readonly Vob _finding;
            private readonly FieldTypeMakeObservationViewModel _parent;
            private readonly INodeStateTracker _undoRedoProvider;

            public SelectableFindingViewModel(Vob finding, FieldTypeMakeObservationViewModel parent, INodeStateTracker undoRedoProvider)
                : base(finding)
            {
                if (finding == null)
                {
                    throw new ArgumentNullException("finding");
                }

                this._finding = finding;
                _parent = parent;
                _undoRedoProvider = undoRedoProvider;
            }

            public bool IsSelected
            {
                get
                {
                    // A finding counts as unselected when the field type has no available list.
                    if (_parent.AvailableFindings!=null)
                    {
                        return _parent.AvailableFindings.Contains(_finding.Id);
                    }

                    return false;

                }
                set
                {
                    // Setting the current state again does nothing, so it adds no command.
                    if (IsSelected == value)
                    {
                        return;
                    }

                    // Both actions raise IsSelected, so the view also updates when the command is
                    // undone or redone.
                    Action<object> selectFinding = o =>
                    {
                        _parent.AvailableFindings.Add(_finding.Id);
                        RaisePropertyChanged(() => IsSelected);
                    };
                    Action<object> deselectFinding = o =>
                    {
                        _parent.AvailableFindings.Remove(_finding.Id);
                        RaisePropertyChanged(() => IsSelected);
                    };
                    // Selecting uses select as the do action and deselect as the undo action;
                    // deselecting swaps the two.
                    if (value)
                    {
                        _undoRedoProvider.UndoRedoService.ExecuteCommand(new RelayCommand("Finding selected", selectFinding, deselectFinding, null), null);
                    }
                    else
                    {
                        _undoRedoProvider.UndoRedoService.ExecuteCommand(new RelayCommand("Finding deselected", deselectFinding, selectFinding, null), null);
                    }
                }
            }

            public Guid Id
            {
                get
                {
                    return this._finding.Id;
                }
            }

            /// <summary>
            /// Equality by finding Id lets the Except calls in ExistingFindings match a freshly
            /// built item to a kept one for the same finding.
            /// </summary>
            public override bool Equals(object obj)
            {
                var other = obj as SelectableFindingViewModel;
                if (other == null)
                {
                    return false;
                }

                return object.Equals(this._finding.Id, other._finding.Id);
            }

            public override int GetHashCode()
            {
                return this._finding.Id.GetHashCode();
            }
        }
    }
}

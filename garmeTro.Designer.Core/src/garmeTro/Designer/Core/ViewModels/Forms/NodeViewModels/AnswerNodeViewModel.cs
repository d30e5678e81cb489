/*
 * Wraps an ObservationDetail answer node so the designer can edit it as a mind-map node. Edits to
 * its numeric properties go through UndoRedoService as undoable commands, and
 * GetPropertyDescriptions tells the property grid which of these properties to show. Deleting and
 * copying are first checked by the base class and then by the field type of a parent question, if
 * there is one. Serialization hints record the runtime type name so that a subclass such as
 * YesNoAnswerNodeViewModel can be told apart from this class.
 */
using App2;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.ViewModels.MindMap;
using garmeTro.Designer.Core.ViewModels.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels
{
    /// <summary>
    /// Form answer node view model exposing an <see cref="ObservationDetail"/>.
    /// </summary>
    public class AnswerNodeViewModel : LocalizedNodeViewModel, IAnswerNodeViewModel
    {
        /// <summary>
        /// Key under which GetSerializationHints stores the runtime class name, for example
        /// "YesNoAnswerNodeViewModel" for that subclass.
        /// </summary>
        public const string TYPEHINT = "Type";

        #region fields
        /// <summary>
        /// some fields to hek internal state
        /// </summary>
        private PropertyGridHintPictureViewModel hintPictureViewModel;

        /// <summary>
        /// Fields to hold models of referenced view models
        /// </summary>
        private Designer.Forms.NodeViewModels.AnswerPrintOptionEnumerableFacade answerPrintOptionEnumerableFacade;
        #endregion

        public AnswerNodeViewModel(garmeTro.Core.Entities.Sop.Nodes.LocalizedNode node, bool createChildViewModels) :
            base(node, createChildViewModels)
        {
            // The base constructor has already run by this point, so any base setup, including
            // creating child view models, happens before this type check can throw. The message is
            // formatted with the node's type name and this view model's type name.
            if (!(node is ObservationDetail))
                throw new InvalidOperationException(
                    String.Format(Common.Properties.Resources.Exception_NodeViewModel_Modelmismatch,
                                    node.GetType().FullName,
                                    this.GetType().FullName));

            // The hint picture view model is built from the same model object. Its
            // PropertyDescriptionsChanged event is forwarded to OnPropertyDescriptionsChanged so
            // the property grid can react to it.
            hintPictureViewModel = new PropertyGridHintPictureViewModel(node as ObservationDetail);
            hintPictureViewModel.PropertyDescriptionsChanged += OnPropertyDescriptionsChanged;
        }

        /// <summary>
        /// Convenience constructor that always creates child view models.
        /// </summary>
        public AnswerNodeViewModel(garmeTro.Core.Entities.Sop.Nodes.LocalizedNode node) : this(node, true) { }

        #region public properties

        /// <summary>
        /// describes how likely it is to fail this question
        /// </summary>
        public double LikelihoodToFail
        {
            // Reads straight from the model on every call; this view model keeps no copy of the
            // value.
            get { return ObservationDetail.LikelihoodToFail; }
            set
            {
                // The setter does nothing when the value is unchanged, so no empty undo entry is
                // recorded.
                if ( ObservationDetail.LikelihoodToFail != value)
                {
                    // The old value is captured before the command is built, so undo restores what
                    // the model held at the moment of the edit.
                    double oldValue = ObservationDetail.LikelihoodToFail;

                    RelayCommand action = new RelayCommand(
                        Common.Properties.Resources.CommandFramework_UndoRedo_Message_SetLikelihoodToFail,
                        (o) => ObservationDetail.LikelihoodToFail = value,
                        (o) => ObservationDetail.LikelihoodToFail = oldValue,
                        null);
                    // The setter never writes the model itself; the change reaches the model only
                    // through the command passed to UndoRedoService.
                    UndoRedoService.ExecuteCommand(action, null);
                }
            }
        }

        /// <summary>
        /// describes the priority of an answer
        /// </summary>
        public double PriorityFactor
        {
            get => ObservationDetail.PriorityFactor;
            set
            {
                // Object.Equals boxes both doubles and compares them with double.Equals.
                if (!Object.Equals(ObservationDetail.PriorityFactor, value))
                {
                    double oldValue = ObservationDetail.PriorityFactor;

                    // Works like LikelihoodToFail: the new value and the captured old value feed
                    // the redo and undo actions.
                    RelayCommand action = new RelayCommand(
                        Common.Properties.Resources.CommandFramework_UndoRedo_Message_SetLikelihoodToFail,
                        (o) => ObservationDetail.PriorityFactor = value,
                        (o) => ObservationDetail.PriorityFactor = oldValue,
                        null);
                    UndoRedoService.ExecuteCommand(action, null);
                }
            }
        }

        /// <summary>
        /// The rating of this answer
        /// </summary>
        public double Rating
        {
            get => ObservationDetail.Rating;
            set
            {
                if (!Object.Equals(ObservationDetail.Rating, value))
                {
                    double oldValue = ObservationDetail.Rating;

                    // Rating edits are undoable in the same way as the other two numeric
                    // properties.
                    RelayCommand action = new RelayCommand(
                        Common.Properties.Resources.CommandFramework_UndoRedo_Message_SetLikelihoodToFail,
                        (o) => ObservationDetail.Rating = value,
                        (o) => ObservationDetail.Rating = oldValue,
                        null);
                    UndoRedoService.ExecuteCommand(action, null);
                }
            }
        }

        public PropertyGridHintPictureViewModel HintPicture
        {
            get { return hintPictureViewModel; }
            set
            {
                // Compares by reference, so assigning the same instance raises no PropertyChanged.
                if (value != hintPictureViewModel)
                {
                    hintPictureViewModel = value;
                    RaisePropertyChanged("HintPicture");
                }
            }
        }

        /// <summary>
        /// The observation model associated with this view model
        /// </summary>
        public ObservationDetail ObservationDetail => (ObservationDetail)Node;

        #endregion
        /// <summary>
        /// Takes over the child count and child visibility of another answer view model.
        /// </summary>
        /// <param name="other"></param>
        public virtual void AdoptPropertiesOf(IAnswerNodeViewModel other)
        {
            // Only the child count and child visibility are copied; no model data is taken from
            // the other view model.
            ChildrenCount = other.ChildrenCount;
            AreChildrenVisible = other.AreChildrenVisible;
        }

        public override Type[] GetValidChildTypes()
        {
            // Only Observation nodes may be added as children of an answer.
            return new Type[] { typeof(Observation) };
        }

        /// <summary>
        /// Add some more properties
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<PropertyDescription> GetPropertyDescriptions()
        {
            //call base class
            IEnumerable<PropertyDescription> baseList= base.GetPropertyDescriptions();
          
            //add some more specific items
            List<PropertyDescription> list = new List<PropertyDescription>
            {
                new PropertyDescription(typeof(AnswerNodeViewModel))
                {
                    // PropertyName must match the view model property names exactly, because
                    // YesNoAnswerNodeViewModel removes the entry whose PropertyName is
                    // "PriorityFactor". LikelihoodToFail and PriorityFactor share OrderIndex 25,
                    // HintPicture uses 13 and Rating uses 30.
                    PropertyName = "LikelihoodToFail",
                    PropertyPath = "LikelihoodToFail",
                    Description = Common.Properties.Resources.ViewModel_PropertyGridService_Description_LikelihoodToFail,
                    DisplayName = Common.Properties.Resources.ViewModel_PropertyGridService_DisplayName_LikelihoodToFail,
                    GroupName = Common.Properties.Resources.ViewModel_PropertyGridService_GroupName_General,
                    IsExpanded = false,
                    IsReadonly = false,
                    OrderIndex = 25,
                    PropertyType = typeof(double)
                },

                new PropertyDescription(typeof(AnswerNodeViewModel))
                {
                    PropertyName = "PriorityFactor",
                    PropertyPath = "PriorityFactor",
                    Description = Common.Properties.Resources.ViewModel_PropertyGridService_Description_PriorityFactor,
                    DisplayName = Common.Properties.Resources.ViewModel_PropertyGridService_DisplayName_PriorityFactor,
                    GroupName = Common.Properties.Resources.ViewModel_PropertyGridService_GroupName_General,
                    IsExpanded = false,
                    IsReadonly = false,
                    OrderIndex = 25,
                    PropertyType = typeof(double)
                },

                new PropertyDescription(typeof(AnswerNodeViewModel))
                {
                    PropertyName = "Rating",
                    PropertyPath = "Rating",
                    Description = Common.Properties.Resources.ViewModel_PropertyGridService_Description_Rating,
                    DisplayName = "Rating",
                    GroupName = Common.Properties.Resources.ViewModel_PropertyGridService_GroupName_General,
                    IsExpanded = false,
                    IsReadonly = false,
                    OrderIndex = 30,
                    PropertyType = typeof(double),
                    DataTemplateKey = "TemplatePropertyNumericUpDownRange"
                },

                new PropertyDescription(typeof(AnswerNodeViewModel))
                {
                    PropertyName = "HintPicture",
                    PropertyPath = "HintPicture",
                    Description = Common.Properties.Resources.ViewModel_PropertyGridService_Description_HintPicture,
                    DisplayName = Common.Properties.Resources.ViewModel_PropertyGridService_DisplayName_HintPicture,
                    GroupName = Common.Properties.Resources.ViewModel_PropertyGridService_GroupName_General,
                    IsExpanded = false,
                    IsReadonly = false,
                    OrderIndex = 13,
                    PropertyType = typeof(PropertyGridHintPictureViewModel),
                    DataTemplateKey = "TemplatePropertyGridHintPicture"
                }
            };

            // Concat is lazy and yields the base descriptions first, followed by these four
            // entries.
            return baseList.Concat(list);
        }

        public override bool CanDelete(IMindmapOperationContext context)
        {
            // If the base class refuses, that refusal wins and the parent's field type is not
            // asked.
            bool canDelete = base.CanDelete(context);
            if (!canDelete)
                return false;

            // The as-cast yields null when the parent is missing or is not a
            // QuestionNodeViewModel.
            QuestionNodeViewModel answerParent = ParentViewModel as QuestionNodeViewModel;

            // With no question parent the null-coalescing falls back to true; otherwise the
            // question's FieldType decides.
            return answerParent?.FieldType.CanDelete(this, context) ?? true;
        }

        public override bool CanCopy(IMindmapOperationContext context)
        {
            bool canCopy = base.CanCopy(context);
            if (!canCopy)
                return false;

            QuestionNodeViewModel answerParent = ParentViewModel as QuestionNodeViewModel;

            // Uses the same rule as CanDelete: base refusal first, then the question's field type,
            // and true when there is no question parent.
            return answerParent?.FieldType.CanCopy(this, context) ?? true;
        }

        public override Dictionary<String, String> GetSerializationHints(garmeTro.Core.Interfaces.ISerializer serializer)
        {
            var info = base.GetSerializationHints(serializer);

            // Dictionary.Add throws if the base hints already hold a "Type" key. GetType() gives
            // the runtime class, so subclasses record their own name.
            info.Add(TYPEHINT, this.GetType().Name);

            return info;
        }
    }
}

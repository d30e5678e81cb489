/*
 * Represents one answer field under an Observation: it holds a selection flag and a free string
 * value, and the parent Observation's FieldType decides whether that answer is valid and how to
 * reset it. Changing either IsSelected or Value samples this node's and the parent's answered
 * state before and after the change. It then raises property changed and calls OnAnswerChanged. It
 * fires IsAnsweredChanged or IsQuestionAnsweredChanged only when the matching state actually
 * flipped, so listeners see transitions rather than every edit.
 */
using System;
using System.Xml.Serialization;
using garmeTro.Core.Entities.Nodes;
using garmeTro.Core.Entities.Sop.Entities;
using garmeTro.Core.Infrastructure.Extensions;
using Cirrious.CrossCore;

namespace garmeTro.Core.Entities.Sop.Nodes
{
    [XmlRoot()]
    [XmlType(Namespace = "http://www.garvonia.com/pelsara")]
    public class ObservationDetail : LocalizedNode, IAnswer
    {
        #region Members

        bool _isSelected;
        string _value;
        HintPicture _hintPicture = default(HintPicture);

        /// <summary>
        /// Raised with the old and new answered state of this detail alone, while
        /// IsQuestionAnsweredChanged carries the same pair for the parent, letting listeners react
        /// when the whole question becomes answered or unanswered.
        /// </summary>
        public event Action<object, AnsweredChangedEventArgs> IsAnsweredChanged;
        public event Action<object, AnsweredChangedEventArgs> IsQuestionAnsweredChanged;

        double rating;
        /// <summary>
        /// Likelihood and priority start at 1, while rating starts at 0.
        /// </summary>
        double likelihoodToFail = 1;
        double priorityFactor = 1.0;

        #endregion

        public ObservationDetail()
        { }

        public ObservationDetail(NodeCollection coll)
            : base(coll)
        { }

        public HintPicture HintPicture
        {
            get
            {
                return _hintPicture;
            }
            set
            {
                if (_hintPicture != value)
                {
                    _hintPicture = value;
                    RaisePropertyChanged(() => HintPicture);
                }
            }
        }

        public double LikelihoodToFail
        {
            get { return likelihoodToFail; }
            set
            {
                if (likelihoodToFail == value) return;
                likelihoodToFail = value;
                RaisePropertyChanged(() => LikelihoodToFail);
            }
        }

        public double PriorityFactor
        {
            get { return priorityFactor; }
            set
            {
                if (priorityFactor == value) return;
                priorityFactor = value;
                RaisePropertyChanged(() => PriorityFactor);
            }
        }

        public double Rating
        {
            get { return rating; }
            set
            {
                if (rating == value) return;
                rating = value;
                RaisePropertyChanged(() => Rating);
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                    return;

                // Both flags stay false when there is no parent, so without a parent the checks
                // below never see a change and no answered event fires. With a parent that is not
                // an Observation, IsAnswered throws here, before the field is assigned, leaving
                // the old value in place.
                var oldQuestionAnswer = false;
                var oldAnswer = false;

                var parent = GetParent();
                if (parent != null)
                {
                    oldQuestionAnswer = parent.IsAnswered();
                    oldAnswer = IsAnswered();
                }

                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
                OnAnswerChanged(this);

                //check for groups
                var newAnswer = false;
                var newQuestionAnswer = false;
                if (parent != null)
                {
                    newQuestionAnswer = parent.IsAnswered();
                    newAnswer = IsAnswered();
                }
                // The parent state is compared first, so IsQuestionAnsweredChanged reaches
                // listeners before IsAnsweredChanged; for example, deselecting the only selected
                // detail may flip both from true to false in that order.
                CheckGroupAnsweredChanged(oldQuestionAnswer, newQuestionAnswer);
                CheckAnsweredChanged(oldAnswer, newAnswer);
            }
        }

        public string Value
        {
            get { return _value; }
            set
            {
                if (_value == value)
                    return;

                var oldQuestionAnswer = false;
                var oldAnswer = false;
                var parent = GetParent();
                if (parent != null)
                {
                    oldQuestionAnswer = parent.IsAnswered();
                    oldAnswer = IsAnswered();
                }

                _value = value;
                RaisePropertyChanged(() => Value);
                // Follows the same before/after pattern as IsSelected; setting an equal string
                // returned early above and raises nothing.
                OnAnswerChanged(this);

                //check for groups
                var newAnswer = false;
                var newQuestionAnswer = false;
                if (parent != null)
                {
                    newQuestionAnswer = parent.IsAnswered();
                    newAnswer = IsAnswered();

                }
                CheckGroupAnsweredChanged(oldQuestionAnswer, newQuestionAnswer);
                CheckAnsweredChanged(oldAnswer, newAnswer);
            }
        }



        private void CheckGroupAnsweredChanged(bool oldAnser, bool newAnswer)
        {
            if (oldAnser != newAnswer)
            {

                if (IsQuestionAnsweredChanged != null)
                    IsQuestionAnsweredChanged(this, new AnsweredChangedEventArgs(oldAnser, newAnswer));
            }

        }

        private void CheckAnsweredChanged(bool oldAnswer, bool newAnswer)
        {

            if (oldAnswer != newAnswer)
            {
                if (IsAnsweredChanged != null)
                    IsAnsweredChanged(this, new AnsweredChangedEventArgs(oldAnswer, newAnswer));

            }
        }

        /// <summary>
        /// Resets the form
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            // Clearing the answer itself is left to the parent Observation's FieldType, which
            // receives this detail after the base reset has run.
            GetObservation().FieldType.Reset(this);
        }

        /// <summary>
        /// Indicates whether the form has been filled out properly
        /// </summary>
        /// <returns></returns>
        public override bool IsAnswered()
        {
            // Whether a detail counts as answered depends entirely on the parent's FieldType; this
            // throws ArgumentException if the parent is missing or not an Observation.
            return GetObservation().FieldType.IsValidAnswer(this);
        }

        Observation GetObservation()
        {
            // GetParent is called twice, once for the null check and once for the cast; the two
            // exception messages tell a detail with no parent apart from one placed under some
            // other node type.
            if (GetParent() == null)
                throw new System.ArgumentException("ObservationDetail must have a parent");
            var ret = GetParent() as Observation;

            if (ret == null)
                throw new System.ArgumentException("ObservationDetail must have a parent of type Observation");

            return ret;
        }
    }
}

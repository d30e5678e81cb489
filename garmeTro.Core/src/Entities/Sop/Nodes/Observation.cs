/*
 * Models a checklist observation that is answered through its ObservationDetail children, and
 * counts as answered once any detail is answered. IsAnwerNeeded is recomputed as mandatory and not
 * answered when handlers attach, when IsMandatory is set and when a child's answer changes. A
 * detail whose answer is withdrawn is reset. Field type handlers follow the field type, and
 * becoming clean clears the field type's dirty flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace garmeTro.Core.Entities.Sop.Nodes
{
    [XmlTypeAttribute(Namespace = "http://www.inspection-vendor.example/checklists", AnonymousType = false)]
    public class Observation : LocalizedNode
    {
        private bool _isReadOnly;
        private string _ippMapping;
        private bool _isAnwerNeeded;
        private bool _isMandatory = true;
        /// <summary>
        /// The default text box is assigned directly, not through the setter, so
        /// AttachChildHandlers is not called for it here.
        /// </summary>
        private FieldTypeBase _fieldType = new FieldTypeTextBox();

        public Observation()
        {
        }

        public Observation(NodeCollection coll)
            : base(coll)
        {
        }

        public string IppMapping
        {
            get { return _ippMapping; }
            set
            {
                if (_ippMapping != value)
                {
                    _ippMapping = value;
                    RaisePropertyChanged("IppMapping");
                }
            }
        }

        public bool IsAnwerNeeded
        {
            get { return _isAnwerNeeded; }
            set
            {
                if (_isAnwerNeeded != value)
                {
                    _isAnwerNeeded = value;
                    RaisePropertyChanged("IsAnwerNeeded");
                }
            }
        }

        public bool IsMandatory
        {
            get { return _isMandatory; }
            set
            {
                _isMandatory = value;
                RaisePropertyChanged("IsMandatory");
                // For example, setting false gives IsAnwerNeeded false, and setting true with no
                // answered detail gives true.
                IsAnwerNeeded = IsMandatory && !IsAnswered();
            }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                _isReadOnly = value;
                RaisePropertyChanged("IsReadOnly");
            }
        }

        public FieldTypeBase FieldType
        {
            get
            {
                return _fieldType;
            }
            set
            {
                // The old field type's handlers are detached before it is replaced.
                if (_fieldType != null)
                {
                    DetachChildHandlers(_fieldType);
                }
                _fieldType = value;
                if (_fieldType != null)
                {
                    AttachChildHandlers(_fieldType);
                }
                RaisePropertyChanged("FieldType");
            }
        }

        public override void AttachHandlers()
        {
            base.AttachHandlers();
            IsAnwerNeeded = IsMandatory && !IsAnswered();
        }

        protected override void OnDirtyChanged()
        {
            base.OnDirtyChanged();

            // Only becoming clean passes on to the field type; becoming dirty leaves its flag
            // alone.
            if (IsDirty)
            {
                return;
            }

            FieldType.IsDirty = false;
        }

        public NodeCollection GetAnsweredDetails()
        {
            // Each call refreshes references and builds a new collection owned by this
            // observation, so adding the answered details sets their parent to this node again.
            UpdateReferences();

            var result = new NodeCollection(this);

            result.AddRange(Children.OfType<ObservationDetail>().Where(_ => _.IsAnswered()).Cast<Node>());

            return result;
        }

        public override bool IsAnswered()
        {
            return GetAnsweredDetails().Any();
        }

        protected override IEnumerable<string> GetPropertiesTakeDontSetDirtyFlag()
        {
            return new[]
                {
                    "IsAnwerNeeded"
                };
        }

        protected override void ChildAnswerChanged(object sender, EventArgs e)
        {
            base.ChildAnswerChanged(sender, e);

            // A non-detail sender makes this cast throw InvalidCastException; only a null sender
            // reaches the ArgumentException below.
            var detail = (ObservationDetail)sender;

            if (detail == null)
            {
                throw new ArgumentException("sender");
            }

            IsAnwerNeeded = IsMandatory
                            ? !IsAnswered()
                            : false;

            if (detail.IsAnswered())
            {
                return;
            }

            detail.Reset();
        }
    }
}

/*
 * Picks one field of a startup form through the chain form, chapter, observation, plus a sort
 * order. The setter at each level clears the levels beneath it.
 */
using System;

namespace garmeTro.Core.Entities.Sop {
    public class StartupFormFields : EntityBase {
        private int _order;
        private Guid _mandatoryFormId;
        private Guid _chapterId;
        private Guid _observationId;

        public StartupFormFields() {
        }

        public int Order {
            get { return _order; }
            // Raises PropertyChanged even when the value is unchanged.
            set {
                _order = value;
                RaisePropertyChanged("Order");
            }
        }

        public Guid MandatoryFormId {
            get { return _mandatoryFormId; }
            set {
                if (_mandatoryFormId == value) return;
                _mandatoryFormId = value;
                // Changing the form empties ChapterId and ObservationId, and their change events
                // fire before this one. Set MandatoryFormId, then ChapterId, then ObservationId,
                // or the later values are lost.
                ChapterId = Guid.Empty;
                ObservationId = Guid.Empty;
                RaisePropertyChanged("MandatoryFormId");
            }
        }

        public Guid ChapterId {
            get { return _chapterId; }
            set {
                if (_chapterId == value) return;
                _chapterId = value;
                ObservationId = Guid.Empty;
                RaisePropertyChanged("ChapterId");
            }
        }
        public Guid ObservationId {
            get { return _observationId; }
            set {
                if (_observationId == value) return;
                _observationId = value;
                RaisePropertyChanged("ObservationId");
            }
        }
    }
}

using System;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace garmeTro.Core.Entities.Sop.Entities
{
    /// <summary>
    /// A picture is a type of attachment that is actually an image; it is organised in containers and stored in folders as binary files.
    /// </summary>
    public class Picture : ImageBase
    {
        bool _isDisplayedOnReport;
        /// <summary>
        /// Both collections and flags below start initialised so a deserialised picture never
        /// exposes null lists.
        /// </summary>
        bool _isMerged = false;

        /// <summary>
        /// These lists hold only ids of related items, not the items themselves.
        /// </summary>
        ObservableCollection<Guid> _associatedVobs = new ObservableCollection<Guid>();
        ObservableCollection<Guid> _associatedInspectedEquipments = new ObservableCollection<Guid>();
        ObservableCollection<Guid> _photoCategories = new ObservableCollection<Guid>();

        #region Constructor

        // Necessary for the deserialized.
        public Picture()
        {
        }

        #endregion

        /// <summary>
        /// is this picture already merged with another one ?
        /// </summary>
        public bool IsMerged
        {
            get { return _isMerged; }
            set
            {
                if (_isMerged == value) return;
                _isMerged = value;
                RaisePropertyChanged(() => IsMerged);
            }
        }

        /// <summary>
        /// File Name of Picture saved internal device memory
        /// </summary>
        public string InternalFileName
        {
            get
            {
                return _internalFileName;
            }
            set
            {
                // Unlike the other properties this raises no change notification, so bindings are
                // not refreshed when the file name changes.
                _internalFileName = value;
            }
        }

        /// <summary>
        /// Indicates whether the picture should be displayed on the report
        /// </summary>
        public bool IsDisplayedOnReport
        {
            get { return _isDisplayedOnReport; }
            set
            {
                if (_isDisplayedOnReport == value) return;
                _isDisplayedOnReport = value;
                RaisePropertyChanged(() => IsDisplayedOnReport);
            }
        }

        /// <summary>
        /// The inspected equipments associated with this attachment
        /// </summary>
        public ObservableCollection<Guid> AssociatedInspectedEquipments
        {
            get { return _associatedInspectedEquipments; }
            set
            {
                // Replacing a collection does not move handlers onto the new instance;
                // AttachHandlers must run again after assignment.
                if (_associatedInspectedEquipments == value) return;
                _associatedInspectedEquipments = value;
                RaisePropertyChanged(() => AssociatedInspectedEquipments);
            }
        }

        /// <summary>
        /// The photo categories
        /// </summary>
        public ObservableCollection<Guid> AssociatedPhotoCategories
        {
            get { return _photoCategories; }
            set
            {
                if (_photoCategories == value) return;
                _photoCategories = value;
                RaisePropertyChanged(() => AssociatedPhotoCategories);
            }
        }

        /// <summary>
        /// The observations/ discrepancy associated with this attachment
        /// </summary>
        public ObservableCollection<Guid> AssociatedVobs
        {
            get { return _associatedVobs; }
            set
            {
                if (_associatedVobs == value) return;
                _associatedVobs = value;
                RaisePropertyChanged(() => AssociatedVobs);
            }
        }

        /// <summary>
        /// Attaches handlers to events
        /// </summary>
        public override void AttachHandlers()
        {
            base.AttachHandlers();
            // Uses the backing fields and the properties interchangeably; both refer to the same
            // instances.
            AttachCollectionHandlers(_associatedInspectedEquipments);
            AttachCollectionHandlers(AssociatedPhotoCategories);
            AttachCollectionHandlers(AssociatedVobs);
            // Removing first keeps repeated AttachHandlers calls from subscribing the same handler
            // twice.
            _associatedInspectedEquipments.CollectionChanged -= _associatedInspectedEquipments_CollectionChanged;
            _associatedInspectedEquipments.CollectionChanged += _associatedInspectedEquipments_CollectionChanged;
        }

        /// <summary>
        /// Handles the collection changed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _associatedInspectedEquipments_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }
    }
}

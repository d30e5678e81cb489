/*
 * Holds the root of an XML-serializable inspection setup: a name, settings, and collections of
 * forms, vobs, pictures, categories and equipment that XmlSerializer reads and writes through the
 * public properties, with the XmlInclude list naming the derived types it may meet. Three
 * collections (pictures, selected optional forms and selected vobs) have their CollectionChanged
 * events forwarded as PicturesChanged, SelectedOptionalFormsChanged and SelectedVobsChanged.
 * Replacing one of those three moves the forwarding to the new instance and raises the event with
 * null args. AttachHandlers and DetachHandlers wire and unwire change tracking for the settings
 * and several collections through base helpers. GetDescendants walks the base tree and then the
 * contained collections, and a clean state is pushed down to the settings.
 */
using garmeTro.Core.Entities.Entities;
using garmeTro.Core.Entities.Java;
using garmeTro.Core.Entities.Sop.Collections;
using garmeTro.Core.Entities.Sop.Entities;
using garmeTro.Core.Entities.Sop.Localisation;
using garmeTro.Core.Entities.Sop.Nodes;
using TALVORIX.SopConfiguration;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Serialization;

namespace garmeTro.Core.Entities.Sop {
	[XmlRootAttribute("sopSetup", IsNullable=false, DataType="sopSetup", ElementName="sopSetup", Namespace="http://www.vendor.example/inspections")]
	[XmlTypeAttribute(Namespace="http://www.vendor.example/inspections", AnonymousType=false)]
	[XmlIncludeAttribute(typeof(Chapter))]
	[XmlIncludeAttribute(typeof(Headline))]
	[XmlIncludeAttribute(typeof(Observation))]
	[XmlIncludeAttribute(typeof(ObservationDetail))]
	[XmlIncludeAttribute(typeof(CategorizedObservation))]
	[XmlIncludeAttribute(typeof(Group))]
	[XmlIncludeAttribute(typeof(InspectedEquipment))]
	[XmlIncludeAttribute(typeof(StartUpForm))]
	[XmlIncludeAttribute(typeof(FieldTypeBase))]
	[XmlIncludeAttribute(typeof(FieldTypeCheckBox))]
	[XmlIncludeAttribute(typeof(FieldTypeTakePicture))]
	[XmlIncludeAttribute(typeof(FieldTypeTextBox))]
	[XmlIncludeAttribute(typeof(FieldTypeRadioButton))]
	[XmlIncludeAttribute(typeof(FieldTypeComboBox))]
	[XmlIncludeAttribute(typeof(FieldTypeDateTime))]
	[XmlIncludeAttribute(typeof(FieldTypeMultiLineTextBox))]
	[XmlIncludeAttribute(typeof(FieldTypeMakeObservation))]
	[XmlIncludeAttribute(typeof(FormTypeForm))]
	[XmlIncludeAttribute(typeof(FormTypeIPPForm))]
	[XmlIncludeAttribute(typeof(FormTypeStartUpForm))]
	[XmlIncludeAttribute(typeof(LocalizedEntity))]
	[XmlIncludeAttribute(typeof(LocalizedProperty))]
	[XmlIncludeAttribute(typeof(Language))]
	[XmlIncludeAttribute(typeof(LanguageLibrary))]
	[XmlIncludeAttribute(typeof(UntypedVob))]
	[XmlIncludeAttribute(typeof(ValueRange))]
	[XmlIncludeAttribute(typeof(EquipmentType))]
	[XmlIncludeAttribute(typeof(EquipmentTypes))]
	[XmlIncludeAttribute(typeof(PriorityCategory))]
	[XmlIncludeAttribute(typeof(StartupFormFields))]
	[XmlIncludeAttribute(typeof(SopSettingEntity))]
	[XmlIncludeAttribute(typeof(ReportTemplateEntity))]
	[XmlIncludeAttribute(typeof(FormMatrix))]
	[XmlIncludeAttribute(typeof(InspectionInformation))]
	public class SopSetup : LocalizedNode {
		public const string DefaultInspectionName = "My inspection";

		/// <summary>
		/// Initializes a new instance of the <see cref="SopSetup"/> class.
		/// </summary>
		public SopSetup() {
			this.Id = Guid.Empty;
		}

		/// <summary>
		/// Gets or sets the name of the inspection.
		/// </summary>
		/// <value>
		/// The name of the inspection.
		/// </value>
		[XmlIgnore]
		private string _inspectionName;

		// Raises a property change only when the new name differs by string equality, so assigning
		// the same text again notifies nobody.
		public string InspectionName {
			get { return _inspectionName; }
			set {
				if (_inspectionName != value) {
					_inspectionName = value;
					RaisePropertyChanged(() => InspectionName);
				}
			}
		}

	    // Forwards item-level changes from SelectedVobs with this object as sender. When the whole
	    // collection is replaced, it fires with null args instead.
	    public event NotifyCollectionChangedEventHandler SelectedVobsChanged;

        #region Table
        #region Pictures

        public event NotifyCollectionChangedEventHandler PicturesChanged;

        // XmlSerializer writes only public members, so the public property below is what carries
        // this value in the XML, not the field.
        [XmlIgnore]
        private PictureCollection _pictureCollection = new PictureCollection();

        public PictureCollection PictureCollection {
            get {
                return _pictureCollection;
            }
            // Order matters: the old instance is unhooked before the swap so it stops forwarding,
            // the new one is hooked, and then PicturesChanged fires with null args to tell
            // listeners the whole set changed. A null value is accepted, and the attach and detach
            // helpers skip it.
            set {
                if (_pictureCollection != value) {
                    if (!ValidatePictureCollection(value)) return;

                    DetachPictureCollectionHandler();

                    _pictureCollection = value;

                    AttachPictureCollectionHandler();
                    OnPictureCollectionChanged(null);

                    RaisePropertyChanged(() => PictureCollection);
                }
            }
        }
        #endregion Pictures

        #region PriorityCategories
        [XmlIgnore]
        private PriorityCategoryCollection _priorityCategoryCollection = new PriorityCategoryCollection();

        // A plain setter: assigning here raises no notification and calls no attach or detach
        // method.
        public PriorityCategoryCollection PriorityCategoryList {
            get { return _priorityCategoryCollection; }
            set { _priorityCategoryCollection = value; }
        }
        #endregion PriorityCategories

        #region StartupFormFields
        [XmlIgnore]
        private StartupFormFieldsCollection _startupFormFieldsCollection = new StartupFormFieldsCollection();

        public StartupFormFieldsCollection StartupFormFieldsList {
            get { return _startupFormFieldsCollection; }
            set { _startupFormFieldsCollection = value; }
        }
        #endregion StartupFormFields

        #region InspectedEquipments
        [XmlIgnore]
        private InspectedEquipmentCollection _inspectedEquipments = new InspectedEquipmentCollection();

        public InspectedEquipmentCollection InspectedEquipments {
            get { return _inspectedEquipments; }
            set { _inspectedEquipments = value; }
        }
        #endregion InspectedEquipments

        #region AvailableForms
        [XmlIgnore]
        private FormCollection _availableForms = new FormCollection();

        // Also reached twice by AttachHandlers and DetachHandlers, besides the plain setter, which
        // raises no notification.
        public FormCollection AvailableForms {
            get { return _availableForms; }
            set { _availableForms = value; }
        }
        #endregion AvailableForms

        #region SelectedOptionalForms

        public event NotifyCollectionChangedEventHandler SelectedOptionalFormsChanged;

        [XmlIgnore]
        private FormCollection _selectedOptionalForms = new FormCollection();

        public FormCollection SelectedOptionalForms {
            get {
                return _selectedOptionalForms;
            }
            // Same swap order as PictureCollection: unhook old, assign, hook new, raise
            // SelectedOptionalFormsChanged with null args, then the property change.
            set {
                if (_selectedOptionalForms != value) {
                    if (!ValidateSelectedOptionalForms(value)) return;

                    DetachSelectedOptionalFormsHandler();

                    _selectedOptionalForms = value;

                    AttachSelectedOptionalFormsHandler();
                    OnSelectedOptionalFormsChanged(null);

                    RaisePropertyChanged(() => SelectedOptionalForms);
                }
            }
        }
        #endregion SelectedOptionalForms

        #region AvailableVobs
        [XmlIgnore]
        private VobCollection _availableVobs = new VobCollection();

        public VobCollection AvailableVobs {
            get { return _availableVobs; }
            set { _availableVobs = value; }
        }
        #endregion AvailableVobs

        #region SelectedVobs
        [XmlIgnore]
        private VobCollection _selectedVobs = new VobCollection();

        public VobCollection SelectedVobs {
            get {
                return _selectedVobs;
            }
            // Compares through the getter, which returns the same field, then follows the same
            // unhook, assign, hook and notify order as the other forwarded collections.
            set {
                if (SelectedVobs != value) {
                    if (!ValidateSelectedVobs(value)) return;

                    DetachSelectedVobsHandler();

                    _selectedVobs = value;

                    AttachSelectedVobsHandler();
                    OnSelectedVobsChanged(null);

                    RaisePropertyChanged(() => SelectedVobs);
                }
            }
        }
        #endregion SelectedVobs

        #region CategorizedObservations
        [XmlIgnore]
        private CategorizedObservationCollection _categorizedObservations = new CategorizedObservationCollection();

        public CategorizedObservationCollection CategorizedObservations {
            get { return _categorizedObservations; }
            set { _categorizedObservations = value; }
        }
        #endregion CategorizedObservations

        #region AvailableScopeOfWork
        [XmlIgnore]
        private ScopeOfWorkCollection _availableScopeOfWork = new ScopeOfWorkCollection();

        // Walked by GetDescendants but not passed to AttachHandlers or DetachHandlers.
        public ScopeOfWorkCollection AvailableScopeOfWork {
            get { return _availableScopeOfWork; }
            set { _availableScopeOfWork = value; }
        }
        #endregion AvailableScopeOfWork
        #region ScopeOfWorkMatrixCollection
        [XmlIgnore]
        private FormMatrixCollection _scopeOfWorkMatrixCollection = new FormMatrixCollection();
        public FormMatrixCollection ScopeOfWorkMatrixCollection {
            get { return _scopeOfWorkMatrixCollection; }
            set { _scopeOfWorkMatrixCollection = value; }
        }
        #endregion ScopeOfWorkMatrixCollection
        #region SopSettings
        [XmlIgnore]
        private SopSettingEntity _sopSettings = new SopSettingEntity();

        // Assigns only when the value differs and raises no property change. OnDirtyChanged reads
        // this value, so setting it to null makes a later clean transition throw.
        public SopSettingEntity SopSettings {
            get { return _sopSettings; }
            set {
                if (_sopSettings != value) {
                    _sopSettings = value;
                }
            }
        }
        #endregion SopSettings

        [XmlIgnore]
        private SopConfigurationCollection _photoCategories = new SopConfigurationCollection();

        public SopConfigurationCollection PhotoCategories {
            get { return _photoCategories; }
            set { _photoCategories = value; }
        }

        [XmlIgnore]
        private SopConfigurationCollection _attachmentCategories = new SopConfigurationCollection();

        public SopConfigurationCollection AttachmentCategories {
            get { return _attachmentCategories; }
            set { _attachmentCategories = value; }
        }

        #region ReferencedEquipmentTypes
        [XmlIgnore]
        // ReSharper disable once InconsistentNaming
        private EquipmentTypes _referencedEquipmentTypes = new EquipmentTypes();

        public EquipmentTypes ReferencedEquipmentTypes {
            get { return _referencedEquipmentTypes; }
            set { _referencedEquipmentTypes = value; }
        }
        #endregion ReferencedEquipmentTypes

        [XmlIgnore]
        private List<JobInteractionForm> _jobInteractionForms = new List<JobInteractionForm>();

        public List<JobInteractionForm> JobInteractionForms {
            get { return _jobInteractionForms; }
            set { _jobInteractionForms = value; }
        }

        #region InspectionInformation

        [XmlIgnore]
        // ReSharper disable once InconsistentNaming
        private InspectionInformation _inspectionInformation;

        // Unlike the collections above, this has no initializer and stays null until set.
        public InspectionInformation InspectionInformation {
            get {
                return _inspectionInformation;
            }
            set {
                _inspectionInformation = value;
            }
        }
        #endregion InspectionInformation
        #endregion Table

        // Calls the base first, then hooks the settings and equipment types as children and the
        // listed collections through the base helpers. Collections not named here, such as
        // CategorizedObservations, StartupFormFieldsList, ScopeOfWorkMatrixCollection and
        // JobInteractionForms, get no handlers from this method. The final three calls add the
        // local forwarding; they remove before adding, so calling this again does not double those
        // subscriptions.
        public override void AttachHandlers() {
            base.AttachHandlers();

            AttachChildHandlers(SopSettings);

            AttachEntityCollectionHandlers(AvailableForms);
            AttachEntityCollectionHandlers(SelectedOptionalForms);
            AttachEntityCollectionHandlers(AvailableForms);

            AttachEntityCollectionHandlers(AvailableVobs);
            AttachEntityCollectionHandlers(SelectedVobs);

            AttachEntityCollectionHandlers(PictureCollection);

            AttachEntityCollectionHandlers(AttachmentCategories);

            AttachEntityCollectionHandlers(PriorityCategoryList);

            AttachEntityCollectionHandlers(PhotoCategories);

            AttachEntityCollectionHandlers(InspectedEquipments);

            AttachChildHandlers(ReferencedEquipmentTypes);

            AttachPictureCollectionHandler();
            AttachSelectedOptionalFormsHandler();

            AttachSelectedVobsHandler();
        }

        // Mirrors AttachHandlers step for step, so each hook added there is removed here. Keep the
        // two methods in step when adding a collection.
        public override void DetachHandlers() {
            base.DetachHandlers();

            DetachChildHandlers(SopSettings);

            DetachEntityCollectionHandlers(AvailableForms);
            DetachEntityCollectionHandlers(SelectedOptionalForms);
            DetachEntityCollectionHandlers(AvailableForms);

            DetachEntityCollectionHandlers(AvailableVobs);
            DetachEntityCollectionHandlers(SelectedVobs);

            DetachEntityCollectionHandlers(PictureCollection);

            DetachEntityCollectionHandlers(AttachmentCategories);

            DetachEntityCollectionHandlers(PriorityCategoryList);

            DetachEntityCollectionHandlers(PhotoCategories);

            DetachEntityCollectionHandlers(InspectedEquipments);

            DetachChildHandlers(ReferencedEquipmentTypes);

            DetachPictureCollectionHandler();
            DetachSelectedOptionalFormsHandler();

            DetachSelectedVobsHandler();
        }

        // Lazy iterator: nothing is read until enumeration. It yields base descendants first, then
        // forms, optional forms, vobs, scope of work, inspected equipment, photo categories and
        // pictures in that order. Nothing de-duplicates across collections, so a node held by two
        // of them can come back twice. Cast<Node> throws InvalidCastException on an element that
        // is not a Node, and a null collection throws when its turn comes.
        public override IEnumerable<Node> GetDescendants(
        Func<Node, bool> matchFunc, Func<Node, bool> recursiveFunc
        ) {
            foreach (var child in base.GetDescendants(matchFunc, recursiveFunc)) {
                yield return child;
            }

            foreach (var child in GetDescendants(AvailableForms.Cast<Node>(), matchFunc, recursiveFunc)) {
                yield return child;
            }

            foreach (var child in GetDescendants(SelectedOptionalForms.Cast<Node>(), matchFunc, recursiveFunc)) {
                yield return child;
            }

            foreach (var child in GetDescendants(AvailableVobs.Cast<Node>(), matchFunc, recursiveFunc)) {
                yield return child;
            }

            foreach (var child in GetDescendants(SelectedVobs.Cast<Node>(), matchFunc, recursiveFunc)) {
                yield return child;
            }

            foreach (var child in GetDescendants(AvailableScopeOfWork.Cast<Node>(), matchFunc, recursiveFunc)) {
                yield return child;
            }

            foreach (var child in GetDescendants(InspectedEquipments.Cast<Node>(), matchFunc, recursiveFunc)) {
                yield return child;
            }

            foreach (var child in GetDescendants(PhotoCategories.Cast<Node>(), matchFunc, recursiveFunc)) {
                yield return child;
            }

            foreach (var child in GetDescendants(PictureCollection.Cast<Node>(), matchFunc, recursiveFunc)) {
                yield return child;
            }
        }

        // Only the clean direction is propagated. When this object becomes clean, its settings are
        // forced clean too, but becoming dirty leaves SopSettings.IsDirty untouched.
        protected override void OnDirtyChanged() {
            base.OnDirtyChanged();
            if (!IsDirty)
                SopSettings.IsDirty = false;
        }
        private bool ValidateSelectedVobs(VobCollection vobCollection) { return true; }

        // Copies the delegate to a local first, so a subscriber that unsubscribes between the null
        // check and the call cannot cause a NullReferenceException.
        private void OnSelectedVobsChanged(NotifyCollectionChangedEventArgs e) {
            NotifyCollectionChangedEventHandler handler = SelectedVobsChanged;
            if (handler != null) handler(this, e);
        }

        // Removing before adding keeps at most one subscription, because both AttachHandlers and
        // the SelectedVobs setter call this. Removing a delegate that is not subscribed does
        // nothing.
        private void AttachSelectedVobsHandler() {
            if (SelectedVobs == null) return;
            SelectedVobs.CollectionChanged -= SelectedVobPerformed;
            SelectedVobs.CollectionChanged += SelectedVobPerformed;
        }

        // Must run before _selectedVobs is reassigned, because it reads the property and would
        // otherwise unhook the new instance instead of the old one.
        private void DetachSelectedVobsHandler() {
            if (SelectedVobs == null) return;
            SelectedVobs.CollectionChanged -= SelectedVobPerformed;
        }

        // Passes the collection's own args through unchanged, so listeners see the real add,
        // remove or reset details.
        private void SelectedVobPerformed(object sender, NotifyCollectionChangedEventArgs e) {
            OnSelectedVobsChanged(e);
        }
        private bool ValidatePictureCollection(PictureCollection picture) { return true; }

        // Same local-copy pattern as OnSelectedVobsChanged. Args are null when PictureCollection
        // itself was replaced.
        private void OnPictureCollectionChanged(NotifyCollectionChangedEventArgs e) {
            NotifyCollectionChangedEventHandler handler = PicturesChanged;
            if (handler != null) handler(this, e);
        }

        // Remove-then-add, as for the vobs, because AttachHandlers and the PictureCollection
        // setter both call it.
        private void AttachPictureCollectionHandler() {
            if (PictureCollection == null) return;
            PictureCollection.CollectionChanged -= PictureCollectionPerformed;
            PictureCollection.CollectionChanged += PictureCollectionPerformed;
        }

        // Called by the setter before the field changes, so it always unhooks the outgoing
        // collection.
        private void DetachPictureCollectionHandler() {
            if (PictureCollection == null) return;
            PictureCollection.CollectionChanged -= PictureCollectionPerformed;
        }

        // Forwards item changes in the picture collection as PicturesChanged with the original
        // args.
        private void PictureCollectionPerformed(object sender, NotifyCollectionChangedEventArgs e) {
            OnPictureCollectionChanged(e);
        }
        private bool ValidateSelectedOptionalForms(FormCollection forms) { return true; }

        // Args are null when SelectedOptionalForms was replaced wholesale and carry item detail
        // otherwise.
        private void OnSelectedOptionalFormsChanged(NotifyCollectionChangedEventArgs e) {
            NotifyCollectionChangedEventHandler handler = SelectedOptionalFormsChanged;
            if (handler != null) handler(this, e);
        }

        // Guarded against null and idempotent by remove-then-add, matching the other two
        // forwarding hooks.
        private void AttachSelectedOptionalFormsHandler() {
            if (SelectedOptionalForms == null) return;
            SelectedOptionalForms.CollectionChanged -= SelectedOptionalFormsPerformed;
            SelectedOptionalForms.CollectionChanged += SelectedOptionalFormsPerformed;
        }

        // Runs in the setter before the swap, so the old form collection stops forwarding once it
        // is replaced.
        private void DetachSelectedOptionalFormsHandler() {
            if (SelectedOptionalForms == null) return;
            SelectedOptionalForms.CollectionChanged -= SelectedOptionalFormsPerformed;
        }

        // Relays the form collection's change args unchanged, with this object as sender.
        private void SelectedOptionalFormsPerformed(object sender, NotifyCollectionChangedEventArgs e) {
            OnSelectedOptionalFormsChanged(e);
        }
    }
}

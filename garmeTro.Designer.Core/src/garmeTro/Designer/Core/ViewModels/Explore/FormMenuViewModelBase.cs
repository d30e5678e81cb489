/*
 * A base for menu view models of form nodes that keeps the node's linked EquipmentType and a
 * bracketed display name in step with an EquipmentTypes collection. Setting the collection
 * refreshes its references, resolves the type by the form's EquipmentTypeId and subscribes to
 * descendant changes, so later edits re-resolve the type and name. Nodes that are not a
 * LocalizedForm get no type and an empty name.
 */
using App2;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Services;
using System.ComponentModel;

namespace garmeTro.Designer.Core.ViewModels.Explore {
	public abstract class FormMenuViewModelBase : MenuViewModelBase {
		protected FormMenuViewModelBase(LocalizedNode node, string imageUrl, EquipmentTypes equipmentTypes, IUndoRedoService undoRedoService)
			: base(node, imageUrl, undoRedoService) {
			// Assigned through the setter so the initial collection is also resolved and
			// subscribed to.
			EquipmentTypes = equipmentTypes;
		}

		public EquipmentTypes EquipmentTypes {
			get { return equipmentTypes; }
			set {
				if (equipmentTypes == value) { return; }
				// Detaching from the old collection stops its changes from driving this view
				// model.
				if (equipmentTypes != null) {
					equipmentTypes.DescendantPropertyChanged -= OnEquipmentTypesDescendantPropertyChanged;
				}
				equipmentTypes = value;
				RaisePropertyChanged(() => EquipmentTypes);
				if (value != null) { EquipmentTypes.UpdateReferences(); }
				UpdateLinkedEquipmentType();
				if (value == null) { return; }
				// Removing before adding leaves exactly one handler even if this instance was
				// already subscribed.
				equipmentTypes.DescendantPropertyChanged -= OnEquipmentTypesDescendantPropertyChanged;
				equipmentTypes.DescendantPropertyChanged += OnEquipmentTypesDescendantPropertyChanged;
			}
		}

		public EquipmentType EquipmentType {
			get { return equipmentType; }
			set {
				if (equipmentType == value) { return; }
				equipmentType = value;
				RaisePropertyChanged(() => EquipmentType);
				UpdateEquipmentTypeName();
			}
		}

		public string EquipmentTypeName {
			get { return equipmentTypeName; }
			set {
				if (equipmentTypeName == value) { return; }
				equipmentTypeName = value;
				RaisePropertyChanged(() => EquipmentTypeName);
			}
		}

		private void UpdateEquipmentTypeName() {
			// For example, a type whose Title string is Pump gives "(Pump)", and a null type gives
			// an empty string.
			EquipmentTypeName = EquipmentType != null ? string.Format("({0})", EquipmentType.GetLocalizedString("Title")) : string.Empty;
		}

		private void OnEquipmentTypesDescendantPropertyChanged(object sender, PropertyChangedEventArgs e) {
			UpdateLinkedEquipmentType();
			// A renamed type is still the same linked instance, so its name is read again here.
			UpdateEquipmentTypeName();
		}

		private void UpdateLinkedEquipmentType() {
			var form = Node as LocalizedForm;
			// Null when the node is not a LocalizedForm or no collection is set; otherwise
			// whatever GetEquipmentTypeById returns for the form's id.
			this.EquipmentType = form == null || EquipmentTypes == null ? default(EquipmentType) : EquipmentTypes.GetEquipmentTypeById(form.EquipmentTypeId);
		}

		private EquipmentType equipmentType;
		private EquipmentTypes equipmentTypes;
		private string equipmentTypeName;
	}
}

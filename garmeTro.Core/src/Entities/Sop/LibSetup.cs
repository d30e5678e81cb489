/*
 * Serializes as the root "libSetup" element of a localized node tree holding one EquipmentTypes
 * child. Both the setter and AttachHandlers pass a non-null child to AttachChildHandlers, and
 * clearing this node's dirty flag also clears the child's.
 */
using System.Xml.Serialization;

namespace garmeTro.Core.Entities.Sop
{
	[XmlTypeAttribute(Namespace = "http://www.garvonia.com/pelsara", AnonymousType = false)]
	[XmlIncludeAttribute(typeof(Nodes.EquipmentType))]
	[XmlIncludeAttribute(typeof(Localisation.LanguageLibrary))]
	[XmlIncludeAttribute(typeof(Localisation.LocalizedProperty))]
    [XmlIncludeAttribute(typeof(Localisation.LocalizedEntity))]
    [XmlIncludeAttribute(typeof(Localisation.Language))]
    [XmlIncludeAttribute(typeof(EquipmentTypes))]
	[XmlRootAttribute("libSetup", Namespace = "http://www.garvonia.com/pelsara", IsNullable = false, DataType = "libSetup", ElementName = "libSetup")]
	public class LibSetup : Nodes.LocalizedNode
	{
		EquipmentTypes _equipmentTypes;


		public LibSetup()
		{
		}

		public EquipmentTypes EquipmentTypes
		{
			get { return _equipmentTypes; }
			set
			{
				// Assigning the same instance returns early, so no change is raised and
				// AttachChildHandlers is not called again.
				if (_equipmentTypes == value)
					return;

				_equipmentTypes = value;
				RaisePropertyChanged("EquipmentTypes");

				// Null is accepted, and clearing the child skips handler attachment.
				if (EquipmentTypes != null)
					AttachChildHandlers(EquipmentTypes);
			}
		}

		public override void AttachHandlers()
		{
			base.AttachHandlers();

			if (EquipmentTypes != null)
				AttachChildHandlers(EquipmentTypes);
		}

		/// <summary>
		/// Clearing the dirty flag here cascades to EquipmentTypes; setting it dirty does not.
		/// </summary>
		protected override void OnDirtyChanged()
		{
			base.OnDirtyChanged();

			// Only the transition to clean reaches the child.
			if (IsDirty)
				return;

			if (EquipmentTypes != null)
				EquipmentTypes.IsDirty = false;
		}
	}
}

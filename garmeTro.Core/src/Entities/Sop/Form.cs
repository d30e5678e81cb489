/*
 * Describes a form node that XmlSerializer can write together with the listed node and field-type
 * subclasses. A new form starts with a FormTypeForm. Each setter raises a change notification only
 * when the value actually changes. Whether the form may be tied to equipment follows from its
 * concern type. The two navigation-tracking properties are named in a list returned through the
 * base class's dirty-flag hook.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using garmeTro.Core.Entities.Sop.Nodes;

namespace garmeTro.Core.Entities.Sop
{
	/// <summary>
	/// Each XmlInclude lets XmlSerializer recognise that subclass when it meets one inside a Form;
	/// a node or field type used here without an entry makes serialization throw.
	/// </summary>
	[XmlInclude (typeof(Headline))]
	[XmlInclude (typeof(FieldTypeNumber))]
	[XmlInclude (typeof(StartUpForm))]
	[XmlInclude (typeof(FieldTypeRadioButton))]
	[XmlInclude (typeof(FieldTypeMakeObservation))]
	[XmlInclude (typeof(FormTypeIPPForm))]
	[XmlType (Namespace = "http://www.garvonia.com/pelsara")]
	[XmlInclude (typeof(FormTypeForm))]
	[XmlInclude (typeof(FieldTypeMultiLineTextBox))]
	[XmlInclude (typeof(FormTypeStartUpForm))]
	[XmlInclude (typeof(FieldTypeTakePicture))]
	[XmlInclude (typeof(Observation))]
	[XmlInclude (typeof(FieldTypeTextBox))]
	[XmlInclude (typeof(Chapter))]
	[XmlInclude (typeof(FieldTypeDateTime))]
	[XmlInclude (typeof(FieldTypeCheckBox))]
	[XmlInclude (typeof(FieldTypeBase))]
	[XmlInclude (typeof(Group))]
	[XmlInclude (typeof(ObservationDetail))]
	public class Form : LocalizedForm
	{
		public Form ()
		{
			// XmlSerializer also calls this constructor and then overwrites FormType when the XML
			// holds one, so a form always has a form type even if the XML lacks it.
			FormType = new FormTypeForm ();
		}


		/// <summary>
		/// Not serialized; it is computed from FormConcernType on every read and is true only for
		/// Optional.
		/// </summary>
		[XmlIgnore]
		public virtual bool CanBeAssociatedToEquipment
		{
			get
			{
				return _formConcernType == FormConcernTypeEnumeration.Optional;
			}
		}

		private Guid _lastFilledObservationDetailId;

		public Guid LastFilledObservationDetailId 
		{
			get
			{
				return _lastFilledObservationDetailId;
			} 
			set 
			{
				if (_lastFilledObservationDetailId == value) 
				{
					return;
				}

				_lastFilledObservationDetailId = value; 
				RaisePropertyChanged (() => LastFilledObservationDetailId);
			} 
		}

		private Guid _lastFocusedMenuId;

		public Guid LastFocusedMenuId 
		{
			get
			{
				return _lastFocusedMenuId;
			} 
			set 
			{
				if (_lastFocusedMenuId == value) 
				{
					return;
				}

				_lastFocusedMenuId = value; 
				RaisePropertyChanged (() => LastFocusedMenuId);
			} 
		}

		private bool _availableForFormSection;

		/// <summary>
		/// Whether the form is offered in the form section.
		/// </summary>
		public bool AvailableForFormSection
		{
			get
			{
				return _availableForFormSection;
			}
			set
			{
				if (_availableForFormSection == value)
				{
					return;
				}
				_availableForFormSection = value;
				RaisePropertyChanged(() => AvailableForFormSection);
			}
		}

		private FormConcernTypeEnumeration _formConcernType;

		public FormConcernTypeEnumeration FormConcernType
		{
			get 
			{
				return _formConcernType;
			}
			set 
			{
				if (_formConcernType == value) 
				{
					return;
				}
				_formConcernType = value; 
				RaisePropertyChanged(() => FormConcernType);
			}
		}

		private FormTypeBase _formType;

		public FormTypeBase FormType
		{
			get 
			{ 
				return _formType; 
			}
			set 
			{
				// This is a reference comparison, because FormTypeBase has no Equals override;
				// assigning a new instance with the same strings still raises a notification.
				if (_formType == value) 
				{
					return;
				}
				_formType = value; 
				RaisePropertyChanged(() => FormType);
			}
		}

		/// <summary>
		/// Entries are plain strings that must match the property names exactly; renaming either
		/// property means renaming its entry here too.
		/// </summary>
		private readonly string[] _dontSetAsDirty = {
			"LastFilledObservationDetailId",
			"LastFocusedMenuId",
		};

		protected override IEnumerable<string> GetPropertiesTakeDontSetDirtyFlag()
		{
			return _dontSetAsDirty;

		}
	}
}

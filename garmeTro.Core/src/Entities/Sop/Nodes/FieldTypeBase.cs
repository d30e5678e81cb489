/*
 * Defines the field types a question can use and how each one judges and clears an answer held in
 * an ObservationDetail. Text-like types count an answer as given when Value holds non-whitespace
 * text, and they clear it by setting Value to null. Selection types go by IsSelected instead. Each
 * concrete type fixes its title and identifier strings in its constructor, and equality depends on
 * the identifier alone. FieldTypeMakeObservation also keeps a list of finding ids, whose
 * collection handlers follow its own attach and detach calls.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace garmeTro.Core.Entities.Sop.Nodes
{
	public class FieldTypeBase : DirtyBase
	{
		/// <summary>
		/// Public parameterless constructor for XmlSerializer; the title stays empty and the
		/// identifier stays null.
		/// </summary>
		public FieldTypeBase ()
		{ }

		/// <summary>
		/// Sets AllowsQuestionsAsChildren to false; every selection type is built through this
		/// constructor.
		/// </summary>
		protected FieldTypeBase (string title, string fieldTypeIdentifier) : this (title, fieldTypeIdentifier, false)
		{ }

		protected FieldTypeBase (string title, string fieldTypeIdentifier, bool allowsQuestionsAsChildren)
		{
			// The title goes through the property, so the underscore rule and the change
			// notification apply. The identifier is written straight to the field and raises no
			// event.
			Title = title;
			_fieldTypeIdentifier = fieldTypeIdentifier;
			AllowsQuestionsAsChildren = allowsQuestionsAsChildren;
		}

		/// <summary>
		/// Local storage for title
		/// </summary>
		private string _title = string.Empty;

		/// <summary>
		/// Title for FieldType
		/// </summary>
		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				if (value != _title)
				{
					// A leading underscore removes every underscore, not only the first one:
					// "_a_b" is stored as "ab".
					if (value.StartsWith("_"))
					{
						value = value.Replace ("_", "");
					}
					_title = value;
					RaisePropertyChanged(() => Title);
				}
			}
		}

		/// <summary>
		/// Local storage for fieldTypeIdentifier
		/// </summary>
		private string _fieldTypeIdentifier;

		/// <summary>
		/// FieldTypeIdentifier for FieldType
		/// </summary>
		public string FieldTypeIdentifier
		{
			get
			{
				return _fieldTypeIdentifier;
			}
			set
			{
				if (value != _fieldTypeIdentifier)
				{
					_fieldTypeIdentifier = value;
					RaisePropertyChanged(() => FieldTypeIdentifier);
				}
			}
		}

		private bool _allowsQuestionsAsChildren;

		public bool AllowsQuestionsAsChildren
		{
			get { return _allowsQuestionsAsChildren; }
			// Unlike the other properties here, this one raises no change notification.
			set { _allowsQuestionsAsChildren = value; }
		}

		/// <summary>
		/// Equality depends only on FieldTypeIdentifier, so titles and other settings are ignored;
		/// two instances whose identifiers are both null also compare equal.
		/// </summary>
		public override bool Equals(Object obj)
		{
			var fieldType = obj as FieldTypeBase;
			if (fieldType == null)
			{
				return false;
			}
			return object.Equals(_fieldTypeIdentifier, fieldType.FieldTypeIdentifier);
		}

		/// <summary>
		/// A null, empty or whitespace-only Value counts as unanswered: "  " fails and "0" passes.
		/// </summary>
		public virtual bool IsValidAnswer (ObservationDetail detail)
		{
			return !string.IsNullOrWhiteSpace (detail.Value);
		}

		/// <summary>
		/// Once Value is null, the base IsValidAnswer reports false for this detail.
		/// </summary>
		public virtual void Reset (ObservationDetail observationDetail)
		{
			observationDetail.Value = null;
		}
	}

	/// <summary>
	/// Base for choice fields: an answer counts only by its selection flag, and Value is neither
	/// checked nor cleared.
	/// </summary>
	public class SelectionFieldType : FieldTypeBase
	{
		public SelectionFieldType ()
		{ }

		protected SelectionFieldType (string title, string fieldTypeIdentifier) : base (title, fieldTypeIdentifier)
		{ }

		public override bool IsValidAnswer (ObservationDetail detail)
		{
			return detail.IsSelected;
		}

		public override void Reset (ObservationDetail observationDetail)
		{
			observationDetail.IsSelected = false;
		}
	}

	/// <summary>
	/// Adds no behaviour; it groups the one-choice types, while FieldTypeCheckBox derives from
	/// SelectionFieldType directly.
	/// </summary>
	public class SingleSelectionFieldType : SelectionFieldType
	{
		public SingleSelectionFieldType ()
		{ }

		protected SingleSelectionFieldType (string title, string fieldTypeIdentifier)
			: base (title, fieldTypeIdentifier)
		{ }
	}

	[XmlType (Namespace = "http://www.garvonia.com/pelsara")]
	public class FieldTypeRadioButton : SingleSelectionFieldType
	{
		public FieldTypeRadioButton ()
			: base ("garmeTro.FieldType.RadioButton.Title", "garmeTro.FieldType.RadioButton") {}
	}

	[XmlType (Namespace = "http://www.garvonia.com/pelsara")]
	public class FieldTypeYesNo : SingleSelectionFieldType
	{
		public FieldTypeYesNo (): base ("garmeTro.FieldType.YesNo.Title", "garmeTro.FieldType.YesNo") {}
	}

	[XmlType (Namespace = "http://www.garvonia.com/pelsara")]
	public class FieldTypeCheckBox : SelectionFieldType
	{
		public FieldTypeCheckBox () : base ("garmeTro.FieldType.CheckBox.Title", "garmeTro.FieldType.CheckBox") {}
	}

	[XmlType (Namespace = "http://www.garvonia.com/pelsara")]
	public class FieldTypeComboBox : SingleSelectionFieldType
	{
		public FieldTypeComboBox ()
			: base ("garmeTro.FieldType.ComboBox.Title", "garmeTro.FieldType.ComboBox"){}
	}

	[XmlType (Namespace = "http://www.garvonia.com/pelsara")]
	public class FieldTypeDateTime : FieldTypeBase
	{
		/// <summary>
		/// Passes true for AllowsQuestionsAsChildren, as the multi-line text, number,
		/// make-observation, picture and text box types also do.
		/// </summary>
		public FieldTypeDateTime () 
			: base ("garmeTro.FieldType.DateTime.Title", "garmeTro.FieldType.DateTime", true)
		{ }
	}

	[XmlType (Namespace = "http://www.garvonia.com/pelsara")]
	public class FieldTypeMultiLineTextBox : FieldTypeBase
	{
		public FieldTypeMultiLineTextBox ()
			: base ("garmeTro.FieldType.MultilineTextBox.Title", "garmeTro.FieldType.MultilineTextBox", true) {}
	}

	[XmlType (Namespace = "http://www.garvonia.com/pelsara")]
	public class FieldTypeNumber : FieldTypeBase
	{
		public FieldTypeNumber ()
			: base ("garmeTro.FieldType.Number.Title", "garmeTro.FieldType.Number", true) {}

		private int _decimalPlaces;

		/// <summary>
		/// There is no range check, so any int, negative values included, is stored.
		/// </summary>
		public int DecimalPlaces
		{
			get
			{
				return _decimalPlaces;
			}
			set
			{
				if (_decimalPlaces == value) return;
				_decimalPlaces = value;
				RaisePropertyChanged (() => DecimalPlaces);
			}
		}
	}

	[XmlType (Namespace = "http://www.garvonia.com/pelsara")]
	public class FieldTypeMakeObservation : FieldTypeBase
	{
		public FieldTypeMakeObservation ()
			: base ("garmeTro.FieldType.MakeObservation.Title", "garmeTro.FieldType.MakeObservation", true) 
		{
			// Starts with an empty list so that AttachHandlers always has a collection to hook.
			AvailableFindings = new GuidList();
		}

		/// <summary>
		/// AttachHandlers and DetachHandlers act on whichever list is assigned when they run, so
		/// replace the list between a detach call and an attach call.
		/// </summary>
		public GuidList AvailableFindings { get; set; }

		private bool _filterFindings ;

		public bool FilterFindings
		{
			get { return _filterFindings; }
			set 
			{
				if (_filterFindings == value) 
				{
					return; 
				}
				_filterFindings = value; 
				RaisePropertyChanged (() => FilterFindings);
			}
		}

		public override void AttachHandlers()
		{
			base.AttachHandlers ();
			// The base handlers come first and then the list's; DetachHandlers below undoes both
			// in the same order.
			AttachCollectionHandlers(AvailableFindings);
		}

		public override void DetachHandlers()
		{
			base.DetachHandlers ();
			DetachCollectionHandlers (AvailableFindings);
		}
	}

	/// <summary>
	/// Observable list of Guids that raises collection-changed events when items are added, removed
	/// or replaced.
	/// </summary>
	public class GuidList : ObservableCollection<Guid>
	{ }

	[XmlType (Namespace = "http://www.garvonia.com/pelsara")]
	public class FieldTypeTakePicture : FieldTypeBase
	{
		public FieldTypeTakePicture () 
			: base ("garmeTro.FieldType.TakePicture.Title", "garmeTro.FieldType.TakePicture", true)
		{ }
	}

	[XmlType (Namespace = "http://www.garvonia.com/pelsara")]
	public class FieldTypeTextBox : FieldTypeBase
	{
		public FieldTypeTextBox ()
			: base ("garmeTro.FieldType.TextBox.Title", "garmeTro.FieldType.TextBox", true) {}
	}
}

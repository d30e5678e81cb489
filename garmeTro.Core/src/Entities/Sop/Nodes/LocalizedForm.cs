/*
 * Extends a localized node with form data tied to equipment, report rendering and activity
 * observations. Every setter returns early when the value is unchanged, so change notifications
 * fire only on real changes. The Guid properties stay Guid.Empty until they are assigned.
 */
using System;
using garmeTro.Core.Entities.Sop.Localisation;
using garmeTro.Core.Entities.Sop.Nodes.PrintOptions;

namespace garmeTro.Core.Entities.Sop.Nodes
{
	public class LocalizedForm : LocalizedNode
	{
		/// <summary>
		/// Passes the language library on to LocalizedNode; the parameterless constructor below
		/// serves XmlSerializer, which requires one.
		/// </summary>
		public LocalizedForm(LanguageLibrary language) : base (language)
		{
		}

		public LocalizedForm ()
		{
		}


		private Guid _equipmentTypeId;

		/// <summary>
		/// Holds the id of the linked equipment type. Form.CanBeAssociatedToEquipment is decided by
		/// the concern type, not by this value.
		/// </summary>
		public Guid EquipmentTypeId
		{
			get 
			{
				return _equipmentTypeId;
			}
			set 
			{
				if (value == _equipmentTypeId) 
				{
					return;
				}

				_equipmentTypeId = value;
				RaisePropertyChanged(() => EquipmentTypeId); 
			}
		}

		private InspectedEquipment _associatedInspectedEquipment;

		public InspectedEquipment AssociatedInspectedEquipment
		{
			get 
			{ 
				return _associatedInspectedEquipment; 
			}
			set 
			{
				if (_associatedInspectedEquipment == value) 
				{
					return;
				}
				_associatedInspectedEquipment = value; 
				RaisePropertyChanged(() => AssociatedInspectedEquipment); 
			}
		}

		private ReportRenderOptionEnumerable _renderType;

		public ReportRenderOptionEnumerable RenderType
		{
			get { return _renderType; }
			set 
			{
				if (_renderType == value) 
				{
					return; 
				}
				_renderType = value; 
				RaisePropertyChanged(() => RenderType); 
			}
		}

		private Guid _activityObservationId;

		public Guid ActivityObservationId
		{
			get { return _activityObservationId; }
			set 
			{
				if (_activityObservationId == value) 
				{
					return;
				}
				_activityObservationId = value; 
				RaisePropertyChanged(() => ActivityObservationId); 
			}
		}

		private bool _isActivity;

		public bool IsActivity
		{
			get 
			{ 
				return _isActivity; 
			}
			set 
			{
				if (_isActivity == value) 
				{
					return;
				}
				_isActivity = value; 
				RaisePropertyChanged(() => IsActivity);
			}
		}
	}
}

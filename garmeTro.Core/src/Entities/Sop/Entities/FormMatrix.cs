/*
 * Holds an association Guid and an observable list of form Guids, and raises a property change
 * only when a setter gets a different value. FormGuids compares by reference, so assigning another
 * collection with the same contents still notifies.
 */
using System;
using System.Collections.ObjectModel;

namespace garmeTro.Core.Entities.Sop.Entities
{
	public class FormMatrix : EntityBase 
	{
		private Guid _associationId;
		private ObservableCollection<Guid> _formGuids = new ObservableCollection<Guid>();

		public FormMatrix()
		{
		}

		public Guid AssociationId
		{
			get
			{
				return this._associationId;
			}
			set
			{
				if (this._associationId == value)
				{
					return;
				}
				this._associationId = value;
				this.RaisePropertyChanged(() => this.AssociationId);
			}
		}

		/// <summary>
		/// Adding or removing Guids inside the collection does not pass through this setter; only
		/// the collection's own change events report those edits.
		/// </summary>
		public ObservableCollection<Guid> FormGuids
		{
			get
			{
				return this._formGuids;
			}
			set
			{
				if (this._formGuids == value)
				{
					return;
				}
				this._formGuids = value;
				this.RaisePropertyChanged(() => this.FormGuids);
			}
		}
	}
}

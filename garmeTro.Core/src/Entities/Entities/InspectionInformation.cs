/*
 * Holds one inspection record as plain get/set properties over private fields: an identifier,
 * title, user, device identifier, created, closed and sent times, and a closed flag. No setter
 * validates or raises change notifications, and setting IsClosed does not touch Closed, nor the
 * reverse.
 */
using System;

namespace garmeTro.Core.Entities.Entities
{
	public class InspectionInformation
	{
		Guid _uniqueId;
		string _title;
		string _user;
		string _deviceId;
		/// <summary>
		/// Unset DateTime fields hold DateTime.MinValue.
		/// </summary>
		DateTime _created;
		DateTime _closed;
		DateTime _sent;
		bool _isClosed;

		public InspectionInformation()
		{
		}


		public Guid UniqueId
		{
			get { return _uniqueId; }
			set { _uniqueId = value; }
		}


		public string Title
		{
			get { return _title; }
			set { _title = value; }
		}

		public string User
		{
			get { return _user; }
			set { _user = value; }
		}

		public string DeviceId
		{
			get { return _deviceId; }
			set { _deviceId = value; }
		}

		public DateTime Created
		{
			get { return _created; }
			set { _created = value; }
		}

		public DateTime Closed
		{
			get { return _closed; }
			set { _closed = value; }
		}

		public DateTime Sent
		{
			get { return _sent; }
			set { _sent = value; }
		}

		public bool IsClosed
		{
			get { return _isClosed; }
			set { _isClosed = value; }
		}
	}
}

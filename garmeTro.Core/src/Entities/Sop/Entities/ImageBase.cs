/*
 * Base for image nodes: stores picture bytes, thumbnail bytes, a file name and an extension, and
 * raises a property-changed notification only when a value differs. Picture and thumbnail bytes
 * carry XmlIgnore, so of this class's members XML serialization writes only the file name and
 * extension. Each instance starts with fresh GUID-based internal names.
 */
using System;
using System.Xml.Serialization;
using garmeTro.Core.Entities.Sop.Nodes;

namespace garmeTro.Core.Entities.Sop.Entities
{
	public abstract class ImageBase : Node
	{
		string _fileName;
		byte[] _data;
		byte[] _thumb;
		string _extension;
		/// <summary>
		/// Protected so subclasses can read or replace it; the thumbnail name stays private.
		/// </summary>
		protected string _internalFileName = Guid.NewGuid().ToString();
		string _internalThumbName = Guid.NewGuid().ToString();

		protected ImageBase()
		{
		}


		[XmlIgnore]
		public virtual byte[] ThumbData
		{
			get { return _thumb; }
			set
			{
				if (_thumb == value)
					return;

				_thumb = value;
				RaisePropertyChanged("ThumbData");
			}
		}

		[XmlIgnore]
		public virtual byte[] Data
		{
			get { return _data; }
			set
			{
				if (_data == value)
					return;

				_data = value;
				RaisePropertyChanged("Data");
			}
		}

		public string FileName
		{
			get { return _fileName; }
			set
			{
				if (_fileName == value)
					return;

				_fileName = value;
				RaisePropertyChanged("FileName");
			}
		}

		public string Extension
		{
			get { return _extension; }
			set
			{
				if (_extension == value)
					return;

				_extension = value;
				RaisePropertyChanged("Extension");
			}
		}


		/// <summary>
		/// Both names get new GUIDs, so earlier values are no longer reachable from this instance.
		/// </summary>
		public void ResetInternalFileNames()
		{
			_internalFileName = Guid.NewGuid().ToString();
			_internalThumbName = Guid.NewGuid().ToString();
		}
	}
}

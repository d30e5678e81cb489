/*
 * Image node for hint pictures that keeps its own picture and thumbnail byte arrays in place of
 * the base class storage, and adds a compression level.
 */
using System.Xml.Serialization;

namespace garmeTro.Core.Entities.Sop.Entities
{
	public class HintPicture : ImageBase
	{
		CompressionLevel _compression;
		byte[] _data;
		byte[] _thumb;


		public HintPicture()
		{
		}


		public override byte[] ThumbData
		{
			get { return _thumb; }
			set
			{
				// Arrays compare by reference, so assigning a different array with identical bytes
				// still raises the notification.
				if (_thumb == value)
					return;

				_thumb = value;
				RaisePropertyChanged("ThumbData");
			}
		}

		public override byte[] Data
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


		public CompressionLevel Compression
		{
			get { return _compression; }
			set
			{
				if (_compression != value)
				{
					_compression = value;
					this.RaisePropertyChanged("Compression");
				}
			}
		}
	}
}

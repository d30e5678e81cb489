/*
 * A list node that keeps its own title and description and looks up its equipment-type entries by
 * id.
 */
using System;
using System.Xml.Serialization;
using garmeTro.Core.Entities.Sop.Localisation;
using garmeTro.Core.Entities.Sop.Nodes;

namespace garmeTro.Core.Entities.Sop
{
	[XmlType (Namespace = "http://www.garvonia.com/pelsara")]
	public class EquipmentTypes : StdList
	{
		public EquipmentTypes ()
		{
		}

		private string _title;

		public override string Title
		{
			get { return _title; }
			set { _title = value; }
		}

		private string _description;

		public override string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		/// <summary>
		/// Returns null when no descendant has this id, or when the matching node is not an
		/// EquipmentType.
		/// </summary>
		public EquipmentType GetEquipmentTypeById(Guid id)
		{
			return GetStandardElementById<EquipmentType> (id);
		}
	}
}

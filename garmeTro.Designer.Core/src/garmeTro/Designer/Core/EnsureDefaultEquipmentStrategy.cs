using garmeTro.Core;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Platform.Core.Interfaces;
using garmeTro.Platform.Core.Strategies;
using System.Linq;

namespace garmeTro.Designer.Core
{
	/*
	 * In the past default instrument was stored in workbook as always in first position of the list.
	 * During migration to the concept of having equipment types list, there was a need to update all the old workbooks
	 * with default instruments to has that instruments stored not only in instrument list but also in equipment types as
	 * first elements.
	 * At this moment has been assumed that default instruments always has ID set to DEFAULT_EQUIPMENT_ID,
	 * and localized name is as follows "{0} (Default instrument)".
	 */
	public class EnsureDefaultEquipmentStrategy : ICreateStrategy
	{
        public void OnCreated(SopSetup setup, IWorkbookAccess access)
        {
			// A setup with no equipment types list gets an empty one first, so the check below
			// never dereferences null.
			setup.ReferencedEquipmentTypes = setup.ReferencedEquipmentTypes ?? new EquipmentTypes();
			var children = setup.ReferencedEquipmentTypes.Children;

			// Adds the default type only when no entry has the default ID, so running this again
			// on the same setup never creates a duplicate.
			if(children.All(x => x.Id != Constants.DEFAULT_EQUIPMENT_ID))
			{
				// The title is a format pattern with a {0} placeholder, filled in later with a
				// localized name.
				EquipmentType defaultType = new EquipmentType() { Id = Constants.DEFAULT_EQUIPMENT_ID, Title = "{0} (Default instrument)" };

				children.Add(defaultType);
			}
        }
    }
}

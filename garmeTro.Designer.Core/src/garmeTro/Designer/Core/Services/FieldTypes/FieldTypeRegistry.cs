/*
 * Supplies the ten field types the designer offers, in a fixed order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using garmeTro.Core.Entities.Sop.Nodes;

namespace garmeTro.Designer.Core.Services.FieldTypes
{
	public class FieldTypeRegistry : IFieldTypeRegistry
	{
		public FieldTypeRegistry()
		{
		}

		public IList<FieldTypeBase> KnownFieldTypes
		{
			// Every read builds a new collection of new instances. Callers can change their copy
			// without affecting others, and two reads never return the same objects.
			get
			{
				var library = new ObservableCollection<FieldTypeBase>();

				library.Add(new FieldTypeYesNo());
				library.Add(new FieldTypeCheckBox());
				library.Add(new FieldTypeRadioButton());
				library.Add(new FieldTypeComboBox());
				library.Add(new FieldTypeTextBox());
				library.Add(new FieldTypeNumber());
				library.Add(new FieldTypeMultiLineTextBox());
				library.Add(new FieldTypeDateTime());
				library.Add(new FieldTypeTakePicture());
				library.Add(new FieldTypeMakeObservation());

				return library;
			}
		}
	}
}

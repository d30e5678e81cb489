/*
 * Maps each field type class to a factory that builds that type's view model. The constructor
 * registers a factory for each of ten types, and only the observation factory receives the state
 * service. CreateViewModel picks the factory by the field type's runtime type and passes this
 * registry along to it.
 */
using System;
using System.Collections.Generic;
using App2;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.ViewModels.Forms.FieldTypes;
using garmeTro.Designer.Core.ViewModels.Forms.FieldTypes.Factories;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;

namespace garmeTro.Designer.Core.Services.FieldTypes
{
	public class FieldTypeViewModelRegistry : IFieldTypeViewModelRegistry
	{
		private readonly Dictionary<Type, IFieldTypeViewModelFactory> _factories =
			new Dictionary<Type, IFieldTypeViewModelFactory>();

		public FieldTypeViewModelRegistry(IStateService stateService)
		{
			RegisterFactory(typeof(FieldTypeYesNo), new FieldTypeYesNoViewModelFactory());
			RegisterFactory(typeof(FieldTypeCheckBox), new FieldTypeCheckBoxViewModelFactory());
			RegisterFactory(typeof(FieldTypeRadioButton), new FieldTypeRadioButtonViewModelFactory());
			RegisterFactory(typeof(FieldTypeComboBox), new FieldTypeComboBoxViewModelFactory());
			RegisterFactory(typeof(FieldTypeTextBox), new FieldTypeTextBoxViewModelFactory());
			RegisterFactory(typeof(FieldTypeNumber), new FieldTypeNumberViewModelFactory());
			RegisterFactory(typeof(FieldTypeMultiLineTextBox), new FieldTypeMultilineTextBoxViewModelFactory());
			RegisterFactory(typeof(FieldTypeDateTime), new FieldTypeDateTimeViewModelFactory());
			RegisterFactory(typeof(FieldTypeTakePicture), new FieldTypeTakePictureViewModelFactory());
			RegisterFactory(typeof (FieldTypeMakeObservation), new FieldTypeMakeObservationViewModelFactory(stateService));
		}

		public IFieldTypeViewModel CreateViewModel(FieldTypeBase fieldType, IQuestionNodeViewModel viewModel)
		{
			// The lookup uses the exact runtime type, so a subclass without its own entry throws
			// KeyNotFoundException. A null fieldType throws before any lookup happens.
			return _factories[fieldType.GetType()].CreateInstance(viewModel, this);
		}

		public void RegisterFactory(Type fieldType, IFieldTypeViewModelFactory factory)
		{
			// Dictionary.Add throws ArgumentException for a type that is already registered. To
			// replace one of the constructor's entries, call ClearLibrary first.
			_factories.Add(fieldType, factory);
		}

		public void ClearLibrary()
		{
			// After clearing, CreateViewModel throws for every type until factories are registered
			// again.
			_factories.Clear();
		}
	}
}

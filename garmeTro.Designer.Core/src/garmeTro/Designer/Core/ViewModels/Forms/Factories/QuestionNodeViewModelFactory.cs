/*
 * Builds question view models for the mind map. CreateInstance casts the node to Observation and
 * passes it, together with the stored state service and field type registry, to a new
 * QuestionNodeViewModel.
 */
using System.Collections.Generic;
using App2;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.ViewModels.MindMap;
using garmeTro.Designer.Core.Services.FieldTypes;

namespace garmeTro.Designer.Core.ViewModels.Forms.Factories
{
	public class QuestionNodeViewModelFactory : INodeViewModelFactory
	{
		private readonly IStateService _stateService;
		private readonly IFieldTypeViewModelRegistry _fieldTypeViewModelRegistry;

		public QuestionNodeViewModelFactory(IStateService stateService,IFieldTypeViewModelRegistry fieldTypeViewModelRegistry)
		{
			_stateService = stateService;
			_fieldTypeViewModelRegistry = fieldTypeViewModelRegistry;
		}

		#region INodeViewModelFactory Members

		public NodeViewModel CreateInstance(Node node, IDictionary<string, string> hints)
		{
			// The hints are ignored. A node that is not an Observation makes the cast throw
			// InvalidCastException.
			return new NodeViewModels.QuestionNodeViewModel((Observation) node,_stateService,_fieldTypeViewModelRegistry);
		}

		#endregion
	}
}

/*
 * Sets up a question for a closed field type by building one undoable composite command. If the
 * question has children and all of them are questions, one new answer node is injected through the
 * graph modifier. Otherwise each answer child whose type differs from ChildViewModelType is
 * replaced by one of that type. Subclasses can override ChildViewModelType to pick another answer
 * type.
 */
using System;
using System.Linq;
using App2;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Services.FieldTypes;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;
using garmeTro.Designer.Core.ViewModels.MindMap;

namespace garmeTro.Designer.Core.ViewModels.Forms.FieldTypes
{
	/// <summary>
	/// Base classs for closed questions like radio buttons, check boxes, and combo boxes
	/// </summary>
	/// <typeparam name="TFieldType"></typeparam>
	public class ClosedQuestionFieldTypeViewModelBase<TFieldType> : FieldTypeViewModel<TFieldType> where TFieldType : FieldTypeBase
	{
		public ClosedQuestionFieldTypeViewModelBase(IQuestionNodeViewModel viewModel, IFieldTypeViewModelRegistry registry) : base(viewModel, registry)
		{
		}

		/// <summary>
		/// The answer type the init command converts existing answers to. It is AnswerNodeViewModel
		/// unless overridden.
		/// </summary>
		public virtual Type ChildViewModelType
		{
			get { return typeof (AnswerNodeViewModel); }
		}

		public override IUndoableCommand CreateInitCommand()
		{
			var hasChildren = Parent.ChildViewModels.Count != 0;
			var allChildrenAreQuestions = Parent.ChildViewModels.All(n => n is IQuestionNodeViewModel);

			var result = new CompositeCommand(EmbeddedStrings.GetString(1130), null, null, null, true, null);

			// An empty child list makes All true but hasChildren false, so it reaches the else
			// branch and yields an empty composite.
			if (hasChildren && allChildrenAreQuestions)
			{
				var answerNode = new AnswerNodeViewModel(new ObservationDetail());
				result.AddCommand(Parent.GraphModifier.InjectNodeAsChild(Parent, answerNode));
			}
			else
			{
				// The composite is rebuilt with false instead of true as its fifth argument, so
				// the two branches differ in that flag.
				result = new CompositeCommand(EmbeddedStrings.GetString(1130), null, null, null, false, null);

				// ToArray snapshots the matches before replacement commands are built. Children
				// that are not answer view models, or already have the wanted type, are left
				// alone.
				foreach (var child in Parent.ChildViewModels.OfType<IAnswerNodeViewModel>().Where(node => node.GetType() != ChildViewModelType).ToArray())
				{
					result.AddCommand(Parent.GraphModifier.ReplaceAnswerNode(child, ChildViewModelType));
				}
			}
			return result;
		}
	}
}

/*
 * Initialises a question for an open field type by clearing its answer nodes. When the question
 * has children and every one is an AnswerNodeViewModel, each is removed through an undoable
 * composite command. Otherwise the command stays empty.
 */
using System.Linq;
using App2;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Services.FieldTypes;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;
using garmeTro.Designer.Core.ViewModels.MindMap;

namespace garmeTro.Designer.Core.ViewModels.Forms.FieldTypes
{
	/// <summary>
	/// Base class for open questions, i.e. Multiple Line Text, Take Picture, and DateTime
	/// </summary>
	/// <typeparam name="TFieldType"></typeparam>
	public class OpenQuestionFieldTypeViewModelBase<TFieldType> : FieldTypeViewModel<TFieldType> where TFieldType : FieldTypeBase
	{
		public OpenQuestionFieldTypeViewModelBase(IQuestionNodeViewModel viewModel, IFieldTypeViewModelRegistry registry) : base(viewModel, registry)
		{
		}

		public override IUndoableCommand CreateInitCommand()
		{
			var hasChildren = Parent.ChildViewModels.Count != 0;
			// The is test also accepts subclasses of AnswerNodeViewModel. One child of another
			// kind leaves the command empty, so nothing is removed.
			var allChildrenAreAnswers = Parent.ChildViewModels.All(n => n is AnswerNodeViewModel);

			var result = new CompositeCommand(EmbeddedStrings.GetString(1173), null, null, null, false, null);

			if (hasChildren && allChildrenAreAnswers)
			{
				// The children are copied to an array first, so the loop does not read the live
				// collection while removal commands are collected.
				foreach (var child in Parent.ChildViewModels.Cast<MindMapNodeViewModelBase>().ToArray())
				{
					result.AddCommand(Parent.GraphModifier.RemoveNodeWithoutChildren(Parent, child));
				}
			}
			return result;
		}
	}
}

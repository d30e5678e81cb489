/*
 * Turns a question into a yes/no question with two fixed answer nodes and guards that shape
 * afterwards. The init command adds a yes answer and a no answer and moves existing content
 * beneath them. Later checks refuse drops and new children, and allow delete or copy only when the
 * question and both answers are included together. The guards read the answers by position, yes at
 * index 0 and no at index 1, matching the order the init command adds them.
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
	/// Payload for yes/no questions
	/// </summary>
	public class FieldTypeYesNoViewModel : ClosedQuestionFieldTypeViewModelBase<FieldTypeYesNo>
	{
		public FieldTypeYesNoViewModel(IQuestionNodeViewModel viewModel, IFieldTypeViewModelRegistry registry) : base(viewModel, registry)
		{
		}

		public override IUndoableCommand CreateInitCommand()
		{
			var hasChildren = Parent.ChildViewModels.Count != 0;
			var allChildrenAreQuestions = Parent.ChildViewModels.All(n => n is IQuestionNodeViewModel);

			var result = new CompositeCommand(EmbeddedStrings.GetString(1230), null, null, null, true, null);

			// Both answers are built before branching, and the no answer is marked with IsYes
			// false.
			var yesDetail = new ObservationDetail {Title = "Ja"};
			var yes = new YesNoAnswerNodeViewModel(yesDetail);
			var noDetail = new ObservationDetail { Title = "Nee" };
			var no = new YesNoAnswerNodeViewModel(noDetail) {IsYes = false};

			// When every existing child is a question, yes is injected through InjectNodeAsChild
			// as in the closed-question base. No is only added to the parent.
			if (hasChildren && allChildrenAreQuestions)
			{
				result.AddCommand(Parent.GraphModifier.InjectNodeAsChild(Parent, yes));
				result.AddCommand(Parent.GraphModifier.AddToParent(Parent, no));
			}
			else
			{
				// This snapshot is taken before yes and no are added, so the loops below move and
				// remove only the old children.
				var children = Parent.ChildViewModels.ToArray();
				result.AddCommand(Parent.GraphModifier.AddToParent(Parent, yes));
				result.AddCommand(Parent.GraphModifier.AddToParent(Parent, no));
				if (hasChildren)
				{
					// Children of the first old child go under yes, and those of every later old
					// child go under no. Example: old children A (holding q1), B, and C (holding
					// q2, q3) give yes holding q1 and no holding q2 and q3, after which A, B and C
					// are removed.
					var injectOnYes = children.First().ChildViewModels.ToArray();
					var injectOnNo = children.Skip(1).SelectMany(c => c.ChildViewModels).ToArray();
					foreach (var child in injectOnYes)
					{
						result.AddCommand(Parent.GraphModifier.AddToParent(yes, child));
					}
					foreach (var child in injectOnNo)
					{
						result.AddCommand(Parent.GraphModifier.AddToParent(no, child));
					}
					foreach (var child in children)
					{
						result.AddCommand(Parent.GraphModifier.RemoveItem(child));
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Drops onto a yes/no question are refused whatever the node, copy flag or index.
		/// </summary>
		public override bool CanAdd(MindMapNodeViewModelBase droppedNode, bool copy, int index)
		{
			return false;
		}

		public override bool CanDelete(INodeViewModel node, IMindmapOperationContext context)
		{
			var candelete = base.CanDelete(node, context);

			if (!candelete)
				return false;

			// Deletion passes only if the question and both answers are all in the affected set,
			// so a lone answer cannot be removed from the pair.
			var deleteParent = context.AffectedItems.Contains(Parent);
			var deleteYesAnswer = context.AffectedItems.Contains(Parent.ChildViewModels[0]);
			var deleteNoAnswer = context.AffectedItems.Contains(Parent.ChildViewModels[1]);
			if (deleteParent && deleteYesAnswer && deleteNoAnswer)
				return true;
			return false;
		}

		public override bool CanCopy(INodeViewModel node, IMindmapOperationContext context)
		{
			var canCopy = base.CanCopy(node, context);

			if (!canCopy)
				return false;
			// This is the same rule as CanDelete: copying needs the question and both answers
			// together.
			var copyParent = context.AffectedItems.Contains(Parent);
			var copyYesAnswer = context.AffectedItems.Contains(Parent.ChildViewModels[0]);
			var copyNoAnswer = context.AffectedItems.Contains(Parent.ChildViewModels[1]);
			if (copyParent && copyYesAnswer && copyNoAnswer)
				return true;
			return false;
		}

		public override bool CanAddChildren()
		{
			return false;
		}
	}
}

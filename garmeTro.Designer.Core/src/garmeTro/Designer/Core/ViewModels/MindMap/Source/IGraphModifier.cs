/*
 * Declares structural edits on the mindmap graph, each returned as an IUndoableCommand for the
 * caller to run or record: injecting, attaching or removing child nodes, inserting items before or
 * after others, removing nodes and links, and replacing an answer node given a view model type.
 */
using garmeTro.Designer.Core.Interfaces;
using App2;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;

namespace garmeTro.Designer.Core.ViewModels.MindMap.Source
{
	public interface IGraphModifier
	{
		IUndoableCommand InjectNodeAsChild(INodeViewModel parent, INodeViewModel child);
		IUndoableCommand RemoveNodeWithoutChildren(INodeViewModel parent, INodeViewModel child);
		IUndoableCommand AddToParent(INodeViewModel parent, INodeViewModel child);
		IUndoableCommand InsertItemBefore(object insertedItem, object otherItem, bool copy);
		IUndoableCommand InsertItemAfter(object insertedItem, object otherItem, bool copy);
		IUndoableCommand RemoveItem(INodeViewModel item);
		IUndoableCommand CreateRemoveNodeCommand(INodeViewModel node);
		IUndoableCommand CreateRemoveLinkCommand(ILinkViewModel rootLink);
		IUndoableCommand ReplaceAnswerNode(IAnswerNodeViewModel childVm,System.Type ChildViewModelType);
	}
}

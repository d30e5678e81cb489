using System;
using System.Collections.ObjectModel;
using System.Linq;
using App2;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Interfaces;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;

namespace garmeTro.Designer.Core.ViewModels.MindMap.Source
{
    /// <summary>
    /// The edits of one mind map. Each command keeps the node tree and the node view model tree in
    /// step and hands every node it places the map's undo service and graph modifier. A command
    /// reads where a node stands when it runs; a removal keeps the place the node had when the
    /// command was made, so removals of siblings are undone to their first order whichever way
    /// round they are undone. The edits a user starts (insert before or after, remove a node or a
    /// link) can execute only where the nodes' rules allow them.
    /// </summary>
    public class GraphModifier : IGraphModifier
    {
        private readonly MindmapSource _source;
        private readonly FactoryRegistryBase _registry;
        private readonly ISerializer _serializer;

        public GraphModifier(MindmapSource source, FactoryRegistryBase registry, ISerializer serializer)
        {
            _source = source;
            _registry = registry;
            _serializer = serializer;
        }

        /// <summary>
        /// The child takes over all children of the parent and becomes its only child.
        /// </summary>
        public IUndoableCommand InjectNodeAsChild(INodeViewModel parent, INodeViewModel child)
        {
            INodeViewModel[] moved = null;
            Placement before = null;
            return new RelayCommand("InjectNodeAsChild",
                o =>
                {
                    moved = parent.ChildViewModels.ToArray();
                    before = new Placement(child);
                    foreach (var node in moved)
                        Place(child, node, -1);
                    Place(parent, child, -1);
                },
                o =>
                {
                    Restore(child, before);
                    foreach (var node in moved)
                        Place(parent, node, -1);
                });
        }

        /// <summary>
        /// The children of the removed node take its place under the parent.
        /// </summary>
        public IUndoableCommand RemoveNodeWithoutChildren(INodeViewModel parent, INodeViewModel child)
        {
            var before = new Placement(child);
            INodeViewModel[] children = null;
            return new RelayCommand("RemoveNodeWithoutChildren",
                o =>
                {
                    children = child.ChildViewModels.ToArray();
                    var index = parent.ChildViewModels.IndexOf(child);
                    Detach(child);
                    foreach (var node in children)
                        Place(parent, node, index++);
                },
                o =>
                {
                    foreach (var node in children)
                        Place(child, node, -1);
                    Restore(child, before);
                });
        }

        /// <summary>
        /// Appends the child to the parent's children, taking it from where it stands.
        /// </summary>
        public IUndoableCommand AddToParent(INodeViewModel parent, INodeViewModel child)
        {
            Placement before = null;
            return new RelayCommand("AddToParent",
                o =>
                {
                    before = new Placement(child);
                    Place(parent, child, -1);
                },
                o => Restore(child, before));
        }

        public IUndoableCommand InsertItemBefore(object insertedItem, object otherItem, bool copy)
        {
            return Insert((MindMapNodeViewModelBase)insertedItem, (INodeViewModel)otherItem, copy, 0);
        }

        public IUndoableCommand InsertItemAfter(object insertedItem, object otherItem, bool copy)
        {
            return Insert((MindMapNodeViewModelBase)insertedItem, (INodeViewModel)otherItem, copy, 1);
        }

        /// <summary>
        /// Removes the item with its children.
        /// </summary>
        public IUndoableCommand RemoveItem(INodeViewModel item)
        {
            return Remove(item, null);
        }

        /// <summary>
        /// The user's removal of a node with its children: it can execute when the node is not
        /// the root, is deletable, and the node and every descendant agree to be deleted together.
        /// </summary>
        public IUndoableCommand CreateRemoveNodeCommand(INodeViewModel node)
        {
            return Remove(node, o =>
            {
                var affected = new[] { node }.Concat(node.GetDescendants()).ToList();
                var context = new MindmapOperationContext(affected);
                return node.ParentViewModel != null && node.IsDeletable && affected.All(n => n.CanDelete(context));
            });
        }

        /// <summary>
        /// Removing a link removes the node it leads to.
        /// </summary>
        public IUndoableCommand CreateRemoveLinkCommand(ILinkViewModel rootLink)
        {
            return CreateRemoveNodeCommand(rootLink.Target);
        }

        /// <summary>
        /// Puts a view model of the given type in the answer's place, on the same answer node; it
        /// takes over the answer's child view models. The new view model is made once, so redo
        /// brings back the same instance.
        /// </summary>
        public IUndoableCommand ReplaceAnswerNode(IAnswerNodeViewModel childVm, Type ChildViewModelType)
        {
            IAnswerNodeViewModel replacement = null;
            return new RelayCommand("ReplaceAnswerNode",
                o =>
                {
                    if (replacement == null)
                    {
                        replacement = (IAnswerNodeViewModel)Activator.CreateInstance(ChildViewModelType, childVm.ObservationDetail, false);
                        replacement.AdoptPropertiesOf(childVm);
                    }
                    Swap(childVm, replacement);
                },
                o => Swap(replacement, childVm));
        }

        private IUndoableCommand Insert(MindMapNodeViewModelBase inserted, INodeViewModel other, bool copy, int offset)
        {
            MindMapNodeViewModelBase node = null;
            Placement before = null;
            return new RelayCommand(copy ? "CopyItem" : "MoveItem",
                o =>
                {
                    node = node ?? (copy ? Copy(inserted) : inserted);
                    before = new Placement(node);
                    Detach(node);
                    Place(other.ParentViewModel, node, other.ParentViewModel.ChildViewModels.IndexOf(other) + offset);
                },
                o => Restore(node, before),
                o => CanInsert(inserted, other, copy, offset));
        }

        private static bool CanInsert(MindMapNodeViewModelBase inserted, INodeViewModel other, bool copy, int offset)
        {
            var parent = other.ParentViewModel as MindMapNodeViewModelBase;
            if (parent == null || (other == inserted && !copy) || !parent.CanAdd(inserted, copy, parent.ChildViewModels.IndexOf(other) + offset))
                return false;
            if (!copy)
                return inserted.CanDrag;
            var affected = new[] { inserted }.Concat(inserted.GetDescendants()).ToList();
            var context = new MindmapOperationContext(affected);
            return affected.All(n => n.CanCopy(context));
        }

        private IUndoableCommand Remove(INodeViewModel node, Predicate<object> canExecute)
        {
            var before = new Placement(node);
            return new RelayCommand("RemoveItem", o => Detach(node), o => Restore(node, before), canExecute);
        }

        /// <summary>
        /// A copy of the node and its descendants with new ids; the translations follow the ids.
        /// </summary>
        private MindMapNodeViewModelBase Copy(MindMapNodeViewModelBase original)
        {
            var node = _serializer.Deserialize<Node>(_serializer.SerializeAsText(original.Node));
            foreach (var item in new[] { node }.Concat(node.GetDescendants()).ToList())
                item.Id = Guid.NewGuid();
            return (MindMapNodeViewModelBase)_registry.CreateNodeViewModel(node, original.GetSerializationHints(_serializer));
        }

        private void Swap(INodeViewModel current, INodeViewModel replacement)
        {
            var parent = current.ParentViewModel;
            foreach (var child in current.ChildViewModels.ToArray())
            {
                current.ChildViewModels.Remove(child);
                replacement.ChildViewModels.Add(child);
            }
            parent.ChildViewModels[parent.ChildViewModels.IndexOf(current)] = replacement;
            _source.Attach(replacement);
        }

        /// <summary>
        /// Adds the node to the parent through the parent's own AddChild (its rules run), then
        /// moves it to the index; an index of -1 or past the end leaves it last.
        /// </summary>
        private void Place(INodeViewModel parent, INodeViewModel node, int index)
        {
            Detach(node);
            ((NodeViewModel)parent).AddChild((NodeViewModel)node);
            var last = parent.ChildViewModels.Count - 1;
            if (index >= 0 && index < last)
            {
                parent.Node.Children.Move(parent.Node.Children.IndexOf(node.Node), index);
                ((ObservableCollection<INodeViewModel>)parent.ChildViewModels).Move(last, index);
            }
            _source.Attach(node);
        }

        private static void Detach(INodeViewModel node)
        {
            var parent = node.ParentViewModel;
            if (parent == null)
                return;
            parent.Node.Children.Remove(node.Node);
            parent.ChildViewModels.Remove(node);
            node.ParentViewModel = null;
        }

        private void Restore(INodeViewModel node, Placement placement)
        {
            // Nothing to restore when the command was refused.
            if (placement == null)
                return;
            if (placement.Parent == null)
                Detach(node);
            else
                Place(placement.Parent, node, placement.Index);
        }

        private class Placement
        {
            public Placement(INodeViewModel node)
            {
                Parent = node.ParentViewModel;
                Index = Parent == null ? -1 : Parent.ChildViewModels.IndexOf(node);
            }

            public INodeViewModel Parent { get; private set; }
            public int Index { get; private set; }
        }
    }
}

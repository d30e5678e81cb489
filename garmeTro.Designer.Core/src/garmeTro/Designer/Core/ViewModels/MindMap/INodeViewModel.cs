/*
 * Defines a node in a tree of mindmap view models: parent and child links, ancestor and descendant
 * queries, visibility flags with change events, identity, the bound Node entity, and checks for
 * deleting, copying and which child types are valid.
 */
using System;
using System.Collections.Generic;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Interfaces;

namespace garmeTro.Designer.Core.ViewModels.MindMap
{
    public interface INodeViewModel
    {
        IEnumerable<INodeViewModel> GetDescendants();
        /// <summary>
        /// Overload that takes two node predicates, one named for matching and one for recursion,
        /// to filter the descendant walk.
        /// </summary>
        IEnumerable<INodeViewModel> GetDescendants(Func<INodeViewModel, bool> matchFunc, Func<INodeViewModel, bool> recursiveFunc);
        void Initialize();
        bool IsVisible { get; }
        bool AreChildrenVisible { get; set; }
        event EventHandler<IsVisibleChangedEventArgs> IsVisibleChanged;
        event EventHandler<IsVisibleChangedEventArgs> AreChildrenVisibleChanged;
        IList<INodeViewModel> ChildViewModels { get; }
        IEnumerable<INodeViewModel> GetParentViewModels();
        IEnumerable<INodeViewModel> GetParentViewModels(Func<INodeViewModel, bool> enoughParents);

        string Title { get; set; }

        string Name { get; set; }

        /// <summary>
        /// Identity is given both as this string and as the Guid Id below; this contract does not
        /// say how the two relate.
        /// </summary>
        string GetId();
        INodeViewModel ParentViewModel { get; set; }

        int ChildrenCount { get; set; }

        Guid Id { get; }

        garmeTro.Designer.Core.Interfaces.IHierarchicalNode Root { get; }

        Node Node { get; set; }
        object ViewStyleKey { get; }

        bool IsDeletable { get; }
        bool CanDelete(IMindmapOperationContext ctx);
        bool CanCopy(IMindmapOperationContext ctx);
        Type[] GetValidChildTypes();
    }
}

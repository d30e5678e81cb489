/*
 * Lets the user pick the type of a child node to add under a parent node, and reports the outcome
 * through events. Init reads the parent's valid child types: if the parent can take no children or
 * offers no types, it raises Canceled; if it offers exactly one, it creates that node at once;
 * otherwise it fills AvailableNodeTypes and preselects the first type. SelectNodeType and Cancel
 * finish the dialog. Subclasses decide how a chosen Type becomes a node view model, and the result
 * reaches listeners through NodeTypeSelected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Entities.Sop.Nodes;

namespace garmeTro.Designer.Core.ViewModels.MindMap
{
    public class NodeTypeSelectionEventArgs : EventArgs
    {
       public NodeTypeSelectionEventArgs(MindMapNodeViewModelBase nodeViewModel)
       {
           this.NodeViewModel = nodeViewModel;
       }

       public MindMapNodeViewModelBase NodeViewModel { get; private set; }
    }

    public abstract class NodeTypeSelectorViewModel : MvxViewModel
    {
        private readonly ObservableCollection<Type> _availableNodeTypes=  new ObservableCollection<Type>(); 
        private IMindMapNodeViewModelBase _parentNode = null;
        private IMvxCommand _okCommand = null;
        private Type _selectedItem = null;
        private IMvxCommand _cancelCommand = null;

        public event Action<object, NodeTypeSelectionEventArgs> NodeTypeSelected;
        public event Action<object, EventArgs> Canceled;


        protected NodeTypeSelectorViewModel()
        {
        }

        public Type SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (_selectedItem == value)
                {
                    return;
                }

                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);
            }
        }

        public IList<Type> AvailableNodeTypes
        {
            get { return _availableNodeTypes;  } 
        }

        /// <summary>
        /// Init must be called with a non-null parent, because its CanAddChildren is called before
        /// any check.
        /// </summary>
        public void Init(IMindMapNodeViewModelBase parentNode)
        {
            _parentNode = parentNode;
            // The list is cleared up front, so an early return leaves no types from a previous
            // call.
            AvailableNodeTypes.Clear();
          
            if (!parentNode.CanAddChildren())
            {
                this.Cancel();
                return;
            }
            
            var validChildTypes = ParentNode.GetValidChildTypes();
            int childTypesCount = validChildTypes == null ? 0 : validChildTypes.Count();
            if (childTypesCount == 0)
            {
                this.Cancel();
                return;
            }

            // With a single valid type no choice is offered: the node is created directly and
            // AvailableNodeTypes stays empty.
            if (childTypesCount == 1)
            {
                this.CreateNode(validChildTypes.First());
                return;
            }

            AvailableNodeTypes.Clear();
            foreach (var item in validChildTypes)
            {
                AvailableNodeTypes.Add(item);
            }
            
            // Example: with three valid types, index 0 becomes SelectedItem, so SelectNodeType
            // works without an explicit pick.
            SelectedItem = AvailableNodeTypes[0];
        }




        /// <summary>
        /// Each read builds a new MvxCommand bound to SelectNodeType.
        /// </summary>
        public IMvxCommand SelectNodeTypeCommand
        {
            get { 
                return new MvxCommand(SelectNodeType);
            }
        }

        public virtual bool CanSelectNodeType()
        {
            return this.SelectedItem != null;
        }

        public void SelectNodeType()
        {
            // With no type selected the call does nothing and no event is raised.
            if (!CanSelectNodeType()) return;
            this.CreateNode(this.SelectedItem);
        }

        public IMvxCommand CancelCommand
        {
            get { 
                return new MvxCommand(Cancel);
            }
        }

        protected IMindMapNodeViewModelBase ParentNode
        {
            get { return _parentNode; }
        }

        /// <summary>
        /// With no subscribers to Canceled this does nothing.
        /// </summary>
        public void Cancel()
        {
            if (Canceled != null)
            {
                 Canceled(this, EventArgs.Empty);
            }
        }

        protected abstract MindMapNodeViewModelBase CreateSelectedNodeType(Type nodeType);

        /// <summary>
        /// The view model from the subclass factory is sent out in the event args; if no one
        /// subscribes to NodeTypeSelected, it is created and then dropped.
        /// </summary>
        private void CreateNode(Type type)
        {
            var nodeViewModel = this.CreateSelectedNodeType(type);

            if (NodeTypeSelected != null)
            {
                NodeTypeSelected(this, new NodeTypeSelectionEventArgs(nodeViewModel));
            }
        }
    }
}

/*
 * Wraps a Node for the mind map designer. Edits to Title, Description, Name and PrintOption are
 * not applied directly: each becomes a reversible RelayCommand run by the undo/redo service. The
 * class also tracks UI state (selection, edit mode, focus, drag, numbering) and supplies property
 * descriptions for a property editor. It saves and restores its state through string-keyed
 * dictionaries for cloning. UndoRedoService has no default and must be assigned before those
 * setters or expand/collapse run. OnCreated only sets a flag, and the node is brought into view
 * when OnViewReady runs later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App2;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Entities.Sop.Nodes.PrintOptions;
using garmeTro.Core.Interfaces;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.ViewModels.Designer.Observations;
using garmeTro.Designer.Core.ViewModels.MindMap.Elements;
using garmeTro.Designer.Core.ViewModels.MindMap.Enums;
using garmeTro.Designer.Core.ViewModels.MindMap.Source;

namespace garmeTro.Designer.Core.ViewModels.MindMap
{
    /// <summary>
    /// Base class for all mindmap nodes.
    /// </summary>
    public abstract class MindMapNodeViewModelBase : NodeViewModel, IMindMapNodeViewModelBase, ICloneAware, IPropertyDescriptionSource, INodeStateTracker, IBringIntoView, ISelectable
    {
        /// <summary>
        /// Created once in the constructor from the initial node; OnNodeChangingOverride retargets
        /// only the relay, not this facade.
        /// </summary>
        private readonly PrintOptionEnumerableFacade printOptionFacade;

        private bool isSelected;
        private bool isInEditMode;
        private bool isFocused;
        /// <summary>
        /// Set by OnCreated and cleared by OnViewReady, so a newly created node is brought into
        /// view once, after its view exists.
        /// </summary>
        private bool jumpToCenter;
        private int number;
        /// <summary>
        /// Backing delegate for the explicit BringIntoViewCalled event accessors.
        /// </summary>
        private EventHandler bringIntoViewCalledHandler;
        private IMvxCommand expandCollapseCommand;
        /// <summary>
        /// Nodes can be dragged unless a caller turns this off.
        /// </summary>
        private bool canDrag = true;
        private EventHandler propertyDescriptionsChangedHandler;
        /// <summary>
        /// Follows the current node; OnNodeChangingOverride sets its Observed target when the node
        /// is swapped.
        /// </summary>
        private PropertyChangeRelay propertyChangeRelay;

        private IUndoRedoService undoRedoService;

        private IGraphModifier graphModifier;

        public MindMapNodeViewModelBase(Node node, bool createChildViewModels)
            : base(node, createChildViewModels)
        {
            printOptionFacade = new PrintOptionEnumerableFacade(node);

            // Until this line runs the relay is null, which is why OnNodeChangingOverride checks
            // it before use.
            this.propertyChangeRelay =
                new PropertyChangeRelay(this, node);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MindMapNodeViewModelBase"/> class.
        /// </summary>
        public MindMapNodeViewModelBase(Node node)
            : this(node, true)
        {
        }


        /// <summary>
        /// The setter wraps the change in a command with do/undo closures, so every title edit can
        /// be undone through UndoRedoService.
        /// </summary>
        public override string Title
        {
            get { return base.Title; }
            set
            {
                // Returning on an equal value means no command is created for a no-op edit.
                if (base.Title == value)
                {
                    return;
                }

                // The old value must be read before executing, because afterwards base.Title
                // already holds the new one. For example, going from "A" to "B", do sets "B" and
                // undo restores "A".
                string oldTitle = base.Title;
                // The closures write base.Title rather than this.Title; going through this
                // override would wrap each do/undo in yet another command.
                var cmd = new RelayCommand("MindMapNodeViewModel.NodeChange", delegate { base.Title = value; }, delegate { base.Title = oldTitle; }, null);

                this.UndoRedoService.ExecuteCommand(cmd, null);
            }
        }

        /// <summary>
        /// Description follows the same command pattern as Title: equal values are ignored, and the
        /// old value is captured for undo.
        /// </summary>
        public override string Description
        {
            get { return base.Description; }
            set
            {
                if (base.Description == value)
                {
                    return;
                }

                string oldDescription = base.Description;

                var cmd = new RelayCommand(
                    "MindMapNodeViewModel.NodeChange",
                    delegate { base.Description = value; },
                    delegate { base.Description = oldDescription; },
                    null);

                this.UndoRedoService.ExecuteCommand(cmd, null);
            }
        }

        /// <summary>
        /// Name follows the same command pattern, writing base.Name inside the closures to bypass
        /// this setter.
        /// </summary>
        public override string Name
        {
            get { return base.Name; }
            set
            {
                if (base.Name == value)
                {
                    return;
                }

                string oldName = base.Name;
                var cmd = new RelayCommand("MindMapNodeViewModel.NodeChange", delegate { base.Name = value; }, delegate { base.Name = oldName; }, null);

                this.UndoRedoService.ExecuteCommand(cmd, null);
            }
        }

        /// <summary>
        /// Reads and writes the node's own PrintOption, so undo and redo act on the model directly.
        /// </summary>
        public PrintOptionEnumerable PrintOption
        {
            get { return this.Node.PrintOption; }
            set
            {
                if (this.Node.PrintOption == value)
                {
                    return;
                }

                var oldPrintOptions = this.Node.PrintOption;
                var cmd = new RelayCommand("MindMapNodeViewModel.NodeChange", delegate { this.Node.PrintOption = value; }, delegate { this.Node.PrintOption = oldPrintOptions; }, null);
                this.UndoRedoService.ExecuteCommand(cmd, null);
            }
        }

        public PrintOptionEnumerableFacade PrintOptionFacade
        {
            get { return printOptionFacade; }
        }

        /// <summary>
        /// Plain storage with no default; the command-based setters call ExecuteCommand on it, so a
        /// null service there throws NullReferenceException.
        /// </summary>
        public IUndoRedoService UndoRedoService { get { return undoRedoService; } set { undoRedoService = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                // Notification is raised only on a real change; IsInEditMode, IsFocused, CanDrag
                // and Number use the same guard.
                if (this.isSelected == value)
                {
                    return;
                }

                this.isSelected = value;
                this.RaisePropertyChanged(() => IsSelected);
            }
        }

        /// <summary>
        /// Determines whether this instance is in edit mode.
        /// The edit mode is turned on when creating nodes.
        /// </summary>
        public bool IsInEditMode
        {
            get { return this.isInEditMode; }
            set
            {
                if (this.isInEditMode == value)
                {
                    return;
                }

                this.isInEditMode = value;
                this.RaisePropertyChanged(() => IsInEditMode);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is focused.
        /// </summary>
        public bool IsFocused
        {
            get { return this.isFocused; }
            set
            {
                if (this.isFocused == value)
                {
                    return;
                }

                this.isFocused = value;
                this.RaisePropertyChanged(() => IsFocused);
            }
        }

        public bool CanDrag
        {
            get
            {
                return this.canDrag;
            }
            set
            {
                if (this.canDrag == value)
                {
                    return;
                }

                this.canDrag = value;

                this.RaisePropertyChanged(() => this.CanDrag);
            }
        }

        /// <summary>
        /// Plain storage with no change notification.
        /// </summary>
        public IGraphModifier GraphModifier
        {
            get { return this.graphModifier; }
            set { this.graphModifier = value; }
        }

        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        /// <value>
        /// The number.
        /// </value>
        public int Number
        {
            get
            {
                return this.number;
            }

            set
            {
                if (this.number == value)
                {
                    return;
                }

                this.number = value;

                this.RaisePropertyChanged(() => this.Number);
            }
        }

        public bool IsNumberingVisible
        {
            get
            {
                // True only for direct children of the root. In root → A → B, A shows numbering,
                // while B (grandparent set) and root (no parent) do not.
                return ParentViewModel != null && ParentViewModel.ParentViewModel == null;
            }
        }

        protected override void OnParentChanged(INodeViewModel oldParent, INodeViewModel newParent)
        {
            base.OnParentChanged(oldParent, newParent);
            // IsNumberingVisible has no backing field, so a parent change is the point where
            // bindings must be told to re-read it.
            this.RaisePropertyChanged(() => this.IsNumberingVisible);
        }

        public event EventHandler BringIntoViewCalled
        {
            add { this.bringIntoViewCalledHandler += value; }
            remove { this.bringIntoViewCalledHandler -= value; }
        }

        /// <summary>
        /// Calls all subscribers of the <see cref="BringIntoViewCalled"/> event.
        /// </summary>
        public void BringIntoView()
        {
            // Invoking is skipped when nothing has subscribed.
            if (this.bringIntoViewCalledHandler != null)
            {
                this.bringIntoViewCalledHandler(this, EventArgs.Empty);
            }
        }

        public IMvxCommand ExpandCollapseCommand
        {
            get
            {
                // Created lazily on first access, and the same instance is returned afterwards.
                return this.expandCollapseCommand ?? (this.expandCollapseCommand = new MvxCommand(this.ExpandCollapseAction));
            }
        }

        private void ExpandCollapseAction()
        {
            // The target state is fixed once, so redo always sets this value and undo always sets
            // its opposite, regardless of the state at replay time.
            bool value = !this.AreChildrenVisible;

            // The composite groups the visibility change and the bring-into-view step, so one undo
            // reverts both. BringIntoView runs on both do and undo, so the view scrolls to the
            // node either way.
            var command = new CompositeCommand(EmbeddedStrings.GetString(1798), null, null, null, false, null);
            command.AddCommand(new RelayCommand(EmbeddedStrings.GetString(1798), delegate { this.AreChildrenVisible = value; }, delegate { this.AreChildrenVisible = !value; }, null));
            command.AddCommand(new RelayCommand(EmbeddedStrings.GetString(1829), delegate { BringIntoView(); }, delegate { BringIntoView(); }, null));

            this.UndoRedoService.ExecuteCommand(command, null);
        }

        protected override void OnNodeChangingOverride(Node oldNode, Node newNode)
        {
            if (this.propertyChangeRelay != null)
            {
                // Keeps the relay observing whichever node this view model currently wraps.
                this.propertyChangeRelay.Observed = newNode;
            }
        }

        public virtual bool CanAddChildren()
        {
            return true;
        }

        /// <summary>
        /// A drop is accepted only if three checks pass: the type is allowed, the node is not this
        /// one, and a move does not go into the dropped node's own subtree.
        /// </summary>
        public virtual bool CanAdd(MindMapNodeViewModelBase droppedNode, bool copy, int index = -1)
        {
            // Matches the dropped node's exact runtime type against this node's valid child types.
            bool canAddTypes = this.GetValidChildTypes().Contains(droppedNode.Node.GetType());

            if (!canAddTypes)
            {
                return false;
            }

            bool isSameNode = this == droppedNode;

            // CHECK IF A DROPPED NODE IS MOVED INTO A DESCENDANT OF ITSELF
            bool isDescendantOfDropped = droppedNode.GetDescendants().Any(a => (object)a == (object)this);

            if (isSameNode || (!copy && isDescendantOfDropped))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// No hints by default; subclasses can add their own.
        /// </summary>
        public virtual Dictionary<string, string> GetSerializationHints(ISerializer serializer)
        {
            return new Dictionary<string, string>();
        }

        #region ICloneAware members

        Dictionary<string, object> ICloneAware.GetSerializedProperties(ISerializer serializer)
        {
            // The explicit interface members forward to protected virtuals, so subclasses can
            // extend the saved and restored keys.
            return this.GetSerializedProperties(serializer);
        }

        void ICloneAware.SetSerializedProperties(IPropertyBag info, ISerializer serializer)
        {
            this.SetSerializedProperties(info, serializer);
        }

        #endregion

        protected virtual void SetSerializedProperties(IPropertyBag info, ISerializer serializer)
        {
            // Each key is applied only if present, so a partial bag leaves the other properties
            // unchanged.
            if (info["shapeType"] != null)
            {
                // Parsing ignores case; an unknown name makes Enum.Parse throw.
                this.ShapeType = (MindmapItemType)Enum.Parse(
                    typeof(MindmapItemType),
                    info["shapeType"].ToString(),
                    true);
            }

            if (info["position"] != null)
            {
                // Position is stored as serializer text, and the "as string" cast gives null for
                // non-string values.
                this.Position = serializer.Deserialize<Point>(info["position"] as string);
            }

            if (info["Title"] != null)
            {
                // This goes through the Title setter, so restoring a title runs an undo/redo
                // command and needs UndoRedoService set.
                this.Title = info["Title"].ToString();
            }

            if (info["mainColor"] != null)
            {
                this.MainColor = info["mainColor"].ToString();
            }

            if (info["areChildrenVisible"] != null)
            {
                // bool.Parse accepts the "True"/"False" text that bool.ToString produces when
                // saving.
                this.AreChildrenVisible = bool.Parse(info["areChildrenVisible"].ToString());
            }

            if (info["isVisible"] != null)
            {
                this.IsVisible = bool.Parse(info["isVisible"].ToString());
            }

            if (info["selectedNumber"] != null)
            {
                var index = int.Parse(info["selectedNumber"].ToString());
                // The stored value is an index into Numbers; an index at or beyond Count is
                // ignored.
                if (this.Numbers.Count > index)
                {
                    this.SelectedNumber = this.Numbers[index];
                }
            }

            if (info["selectedIcons"] != null)
            {
                // Reads the list written by GetSerializedProperties. RemoveEmptyEntries drops the
                // empty piece left by the trailing comma, so "0,2," yields "0" and "2". Icons not
                // listed are left unchanged, not deselected.
                var indices = info["selectedIcons"].ToString().Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (var index in indices)
                {
                    var idx = int.Parse(index);
                    if (this.Icons.Count > idx)
                    {
                        this.Icons[idx].IsSelected = true;
                    }
                }
            }
        }

        protected virtual Dictionary<string, object> GetSerializedProperties(ISerializer serializer)
        {
            var result = new Dictionary<string, object>();
            // The whole node is stored as text alongside the view-level values below.
            result["node"] = serializer.SerializeAsText(this.Node);
            result["Title"] = this.Title;
            // Stored as the enum value; SetSerializedProperties reads it back through ToString and
            // Enum.Parse.
            result["shapeType"] = this.ShapeType;
            result["position"] = serializer.SerializeAsText(this.Position);
            result["mainColor"] = this.MainColor;
            result["isVisible"] = this.IsVisible;
            result["areChildrenVisible"] = this.AreChildrenVisible;
            result["id"] = this.GetId();
            if (this.SelectedNumber != null)
            {
                // Saved as a position in Numbers rather than the number object itself.
                result["selectedNumber"] = this.Numbers.IndexOf(this.SelectedNumber);
            }

            // Written whenever icons exist, as an empty string if none is selected. With icons 0
            // and 2 selected the value is "0,2,".
            if (this.Icons.Count > 0)
            {
                var selected = string.Empty;
                foreach (var icon in this.Icons.Where(c => c.IsSelected))
                {
                    selected += this.Icons.IndexOf(icon) + ",";
                }

                result["selectedIcons"] = selected;
            }

            return result;
        }

        #region IPropertyDescriptionSource members

        /// <summary>
        /// Occurs when the property descriptions list is changed.
        /// </summary>
        public event EventHandler PropertyDescriptionsChanged
        {
            add { this.propertyDescriptionsChangedHandler += value; }
            remove { this.propertyDescriptionsChangedHandler -= value; }
        }

        /// <summary>
        /// Refreshes the list of property descriptions.
        /// </summary>
        protected void OnPropertyDescriptionsChanged(object sender, EventArgs args)
        {
            // This overload matches the EventHandler signature, so it can be subscribed directly
            // to other events to forward them.
            this.OnPropertyDescriptionsChanged();
        }

        /// <summary>
        /// Refreshes the list of property descriptions.
        /// </summary>
        protected void OnPropertyDescriptionsChanged()
        {
            // Raising is skipped when nothing has subscribed.
            if (this.propertyDescriptionsChangedHandler != null)
            {
                this.propertyDescriptionsChangedHandler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Built as an iterator, so the descriptions, including IsReadonly, are recomputed each
        /// time the sequence is enumerated.
        /// </summary>
        public virtual IEnumerable<PropertyDescription> GetPropertyDescriptions()
        {
            yield return new PropertyDescription(typeof(MindMapNodeViewModelBase))
            {
                PropertyName = "Title",
                PropertyPath = "Title",
                Description = EmbeddedStrings.GetString(47909),
                DisplayName = "Title",
                GroupName = "Design",
                IsExpanded = false,
                IsReadonly = false,
                OrderIndex = 5,
                PropertyType = typeof(string),
                DataTemplateKey = "textbox"
            };

            yield return new PropertyDescription(typeof(MindMapNodeViewModelBase))
            {
                PropertyName = "Description",
                PropertyPath = "Description",
                Description = EmbeddedStrings.GetString(47977),
                DisplayName = "Description",
                GroupName = "Design",
                IsExpanded = false,
                IsReadonly = false,
                OrderIndex = 7,
                PropertyType = typeof(string)
            };

            // IsReadonly reverses the node path, skips its first entry, and is true when none of
            // the remaining nodes has PrintMustMatchParent. It is also true when nothing remains
            // after the skip, since All on an empty sequence returns true.
            yield return new PropertyDescription(typeof(MindMapNodeViewModelBase))
            {
                PropertyName = "PrintOption",
                PropertyPath = "PrintOption",
                Description = EmbeddedStrings.GetString(48277),
                DisplayName = "Print Option",
                GroupName = "Design",
                IsExpanded = false,

                IsReadonly = this.Node.GetPath().Reverse<Node>().Skip(1).All(c => c.PrintOption != PrintOptionEnumerable.PrintMustMatchParent),

                OrderIndex = 20,
                PropertyType = typeof(PrintOptionEnumerable)
            };
        }

        #endregion

        #region IMindMapViewModelBase

        public virtual void OnCreated()
        {
            // Puts a new node straight into selected, focused edit mode. Bringing it into view
            // waits for OnViewReady, because the view may not be ready yet.
            this.IsSelected = true;
            this.IsInEditMode = true;
            this.IsFocused = true;
            this.jumpToCenter = true;
        }

        /// <summary>
        /// Called when the respective view indicates that it is loaded and ready.
        /// This allows the <see cref="IMindMapNodeViewModelBase"/> to correctly handle <see cref="OnCreated"/> calls,
        /// because such calls can be made before the MindMapView being ready to handle visual logic.
        /// </summary>
        public void OnViewReady()
        {
            if (this.jumpToCenter)
            {
                // The flag is cleared before BringIntoView, so later OnViewReady calls do not
                // scroll to the node again.
                this.jumpToCenter = false;
                BringIntoView();
            }
        }
        #endregion
    }
}

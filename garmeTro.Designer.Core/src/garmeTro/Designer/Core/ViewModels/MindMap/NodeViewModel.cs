/*
 * Wraps a Node entity as a mind-map view model and keeps the view-model tree and the Node tree in
 * step. The constructor can build child view models through a factory. It then subscribes to
 * child-collection and answer changes, and Initialize wires parents and renumbers. Title and
 * Description are read and written through localized properties found via the nearest ancestor
 * that provides a language dictionary, and they are cached until the culture changes. Visibility
 * flows downward through parent events, and numbering restarts from the nearest numbered ancestor,
 * with each renumbered node rebuilding its dotted Sequence.
 */
using App2;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Entities.Sop.Localisation;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.ViewModels.MindMap.Collections;
using garmeTro.Designer.Core.ViewModels.MindMap.Elements;
using garmeTro.Designer.Core.ViewModels.MindMap.Enums;
using garmeTro.Platform.Core.Utility;

namespace garmeTro.Designer.Core.ViewModels.MindMap
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;

    using garmeTro.Core.Entities.Sop;
    using garmeTro.Designer.Core.Interfaces;

    /// <summary>
    /// Defines the base class for every node view model.
    /// </summary>
    public abstract class NodeViewModel : DirtyViewModelBase, IHierarchicalNode, INodeViewModel
    {
        #region Fields

        /// <summary>
        /// Holds the <see cref="Node"/> property.
        /// </summary>
        private Node node;
        /// <summary>
        /// Resolved from the service locator on first read and then cached; a value assigned first
        /// is used instead, and the locator is not consulted.
        /// </summary>
        public IValidationService ValidationService { get { return validationService ?? (validationService = ServiceLocator.Instance.GetService<IValidationService>()); } set { validationService = value; } }
        /// <summary>
        /// Holds the <see cref="ChildViewModels"/> list.
        /// </summary>
        private readonly ObservableCollection<INodeViewModel> childViewModels = new ObservableCollection<INodeViewModel>();

        /// <summary>
        /// Holds the <see cref="ParentViewModel"/> property.
        /// </summary>
        private INodeViewModel parentViewModel;

        /// <summary>
        /// Holds the <see cref="TitleLocalizedString"/> property.
        /// </summary>
        private LocalizedProperty titleLocalizedString;

        /// <summary>
        /// Holds the <see cref="DescriptionLocalizedString"/> property.
        /// </summary>
        private LocalizedProperty descriptionLocalizedString;
        /// <summary>
        /// Dotted number built from the VisibleIndex of each node in VisualPath, for example "2.1".
        /// </summary>
        private string _sequence;
        private bool _hasVisibleIndex;
        private string _mainColor;
        /// <summary>
        /// Created in InitializeMindmapProperties together with _icons, so neither is null once the
        /// constructor has finished.
        /// </summary>
        private ObservableCollection<IconItem> _numbers;
        private ObservableCollection<IconItem> _icons;
        private MindmapItemType _shapeType;
        private Point _position;
        private int _childrenCount;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeViewModel"/> class.
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        /// <param name="createChildViewModels">
        /// The create child view models.
        /// </param>
        protected NodeViewModel(Node node, bool createChildViewModels)
        {
            // Checked before anything else, because Id, Title and the event wiring below all
            // dereference the node.
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            // Goes through the setter, so OnNodeChangingOverride runs with a null old node.
            this.Node = node;
            if (createChildViewModels)
            {
                // The factory is resolved only when child view models are to be built.
                var factory = Mvx.Resolve<FactoryRegistryBase>();

                foreach (var childNode in this.Node.Children)
                {
                    // These children are added before the CollectionChanged handler is attached,
                    // so no per-item Initialize runs here; the single call to Initialize below
                    // covers them all.
                    this.ChildViewModels.Add(factory.CreateNodeViewModel(childNode));
                }
            }

            // Removing before adding leaves exactly one subscription, even if this code runs again
            // for the same instance.
            this.childViewModels.CollectionChanged -= this.ChildViewModelsOnCollectionChanged;
            this.childViewModels.CollectionChanged += this.ChildViewModelsOnCollectionChanged;
            // When the node's answer changes, numbering is recomputed from the nearest numbered
            // ancestor.
            this.Node.AnswerChanged -= this.Node_AnswerChanged;
            this.Node.AnswerChanged += this.Node_AnswerChanged;
            // Initialize assigns this as the parent of each child and recurses through the subtree
            // before renumbering, so parent links exist before any index is computed.
            this.Initialize();
            // Runs last and writes _isVisible directly, so no IsVisible change or IsVisibleChanged
            // event is raised here.
            this.InitializeMindmapProperties();
        }
        

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeViewModel"/> class.
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        protected NodeViewModel(Node node)
            : this(node, true)
        {
        }

        #endregion

        #region Public Properties
        private IValidationService validationService;
        /// <summary>
        /// Starts at 1 and is overwritten when a numbered ancestor or the root renumbers its
        /// first-level descendants.
        /// </summary>
        private int _visibleIndex = 1;

        /// <summary>
        /// Gets or sets the wrapped node.
        /// </summary>
        public Node Node
        {
            get
            {
                return this.node;
            }

            set
            {
                // Reference comparison; OnNodeChangingOverride sees both the old and the new node
                // before the field changes.
                if (this.node != value)
                {
                    this.OnNodeChangingOverride(this.node, value);
                    this.node = value;
                    this.RaisePropertyChanged("Node");
                }
            }
        }

        /// <summary>
        /// The <see cref="ViewStyleKey"/>.
        /// </summary>
        public virtual object ViewStyleKey
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets a list of child view models.
        /// </summary>
        public IList<INodeViewModel> ChildViewModels
        {
            get
            {
                return this.childViewModels;
            }
        }

        /// <summary>
        /// The <see cref="Id"/>.
        /// </summary>
        public Guid Id
        {
            get
            {
                // Id is read from and written to the wrapped node, with no separate copy kept
                // here.
                return this.node.Id;
            }

            set
            {
                if (this.node.Id == value)
                {
                    return;
                }

                this.node.Id = value;
                this.RaisePropertyChanged(() => this.Id);
            }
        }

        /// <summary>
        /// The <see cref="Title"/>.
        /// </summary>
        public virtual string Title
        {
            get
            {
                // The first access binds the cached localized property and throws when no ancestor
                // provides a language library.
                this.EnsureTextSet();
                return this.titleLocalizedString.PropertyValue;
            }

            set
            {
                this.EnsureTextSet();
                // Only a real change marks the node dirty, but the value is still written to both
                // the localized property and the Node.
                if (this.titleLocalizedString.PropertyValue != value)
                {
                    this.Node.IsDirty = true;
                }

                this.titleLocalizedString.PropertyValue = value;
                var oldVal = this.Node.Title;
                this.Node.Title = value;
                // The static name is refreshed when the node had no title before or the new title
                // is non-empty. For example, changing "A" to "" leaves Name untouched, while null
                // to "B" may assign one.
                if (oldVal == null || !string.IsNullOrEmpty(this.Node.Title))
                {
                    this.UpdateStaticName();
                }

                this.RaisePropertyChanged(() => this.Title);
            }
        }

        /// <summary>
        /// The <see cref="Description"/>.
        /// </summary>
        public virtual string Description
        {
            get
            {
                // Works like Title, but a new description never affects the static name.
                this.EnsureDetailsSet();
                return this.descriptionLocalizedString.PropertyValue;
            }

            set
            {
                this.EnsureDetailsSet();
                if (this.descriptionLocalizedString.PropertyValue != value)
                {
                    this.Node.IsDirty = true;
                }

                this.descriptionLocalizedString.PropertyValue = value;
                this.Node.Description = value;
                this.RaisePropertyChanged(() => this.Description);
            }
        }
        
        /// <summary>
        /// The <see cref="Name"/>.
        /// </summary>
        public virtual string Name
        {
            get
            {
                // Stored on the Node itself; UpdateStaticName may replace it when a title is set
                // or the parent changes.
                return this.Node.Name;
            }

            set
            {
                if (this.Node.Name == value)
                {
                    return;
                }

                this.Node.Name = value;
                this.RaisePropertyChanged(() => this.Name);
            }
        }

        /// <summary>
        /// The <see cref="ParentViewModel"/>.
        /// </summary>
        public INodeViewModel ParentViewModel
        {
            get
            {
                return this.parentViewModel;
            }

            set
            {
                // Reference comparison; assigning the same parent again does nothing.
                if (this.parentViewModel != value)
                {
                    var originalValue = this.parentViewModel;
                    this.parentViewModel = value;
                    this.RaisePropertyChanged("ParentViewModel");
                    // Re-points this node's children at it, which is mostly a no-op because they
                    // already reference this node.
                    this.SetParent();
                    // Called after the field is set, so the UpdateVisibility call inside reads the
                    // new parent.
                    this.OnParentChanged(originalValue, value);
                }
            }
        }

        /// <summary>
        /// Gets the root node of this node.
        /// </summary>
        public IHierarchicalNode Root
        {
            get
            {
                // Recurses up through ParentViewModel; a node without a parent is its own root.
                if (this.ParentViewModel != null)
                {
                    return this.ParentViewModel.Root;
                }

                return this;
            }
        }

        /// <summary>
        /// Gets the path (all parents).
        /// </summary>
        public List<IHierarchicalNode> Path
        {
            get
            {
                // BuildParents inserts at the front while walking upward, so the list runs root
                // first and this node last. For example, R then A then this gives [R, A, this].
                var parents = new List<IHierarchicalNode>();
                this.BuildParents(parents);
                return parents;
            }
        }

        public int VisibleIndex
        {
            // Private setter with no equality check, so every renumbering raises the change and
            // rebuilds Sequence.
            get{return _visibleIndex;}
            private set
            {
                _visibleIndex = value;
                RaisePropertyChanged("VisibleIndex");
                // Sequence reads the ancestors' indexes through VisualPath, so ancestors must be
                // numbered first; UpdateVisualIndexes does this by numbering top-down.
                UpdateParentalSequence();
            }
        }

        public virtual bool HasVisibleIndex
        {
            get { return _hasVisibleIndex; }
            set
            {
                if (_hasVisibleIndex != value)
                {
                    _hasVisibleIndex = value;
                    RaisePropertyChanged("HasVisibleIndex");
                    // Turning the index on or off renumbers from the nearest numbered ancestor,
                    // which adds this node to the numbering or removes it.
                    UpdateNodeIndex();
                }
            }
        }

        public List<NodeViewModel> VisualPath
        {
            // Path filtered to numbered nodes, root first; it includes this node when this node is
            // numbered itself.
            get { return Path.OfType<NodeViewModel>().Where(vm => vm.HasVisibleIndex).ToList(); }
        }


        public int Depth { get { return node.GetDepth(); } }

        public string Sequence
        {
            get { return _sequence; }
            set
            {
                if (_sequence != value)
                {
                    _sequence = value;
                    RaisePropertyChanged("Sequence");
                }
            }
        }

        /// <summary>
        /// Nodes start deletable, visible and with their children shown.
        /// </summary>
        private bool _isDeletable = true;
        private bool _isVisible = true;
        private bool _areChildrenVisible = true;
        private IconItem _selectedNumber;

        public bool IsDeletable
        {
            get { return _isDeletable; }
            set
            {
                if (_isDeletable == value)
                {
                    return;
                }
                _isDeletable = value;
                RaisePropertyChanged(() => IsDeletable);
            }
        }
        #endregion


        #region Public Methods

        /// <summary>
        /// Gets the types that are valid as children of this node.
        /// </summary>
        public abstract Type[] GetValidChildTypes();

        /// <summary>
        /// Refreshes references on the whole tree and on the incoming node, then lets each node
        /// rule registered for this node's runtime type link the two entities before the trees are
        /// joined.
        /// </summary>
        public virtual void AddChild(NodeViewModel nodeViewModel)
        {
            Root.Node.UpdateReferences();
            nodeViewModel.Node.UpdateReferences();

            var processors = this.ValidationService.GetImplementationsOf<INodeRule>(this.Node.GetType());
            foreach (var processValidator in processors)
            {
                processValidator.Link(this.Node, nodeViewModel.Node);
            }

            // The entity child is added before the view model, so the Contains checks in
            // OnParentChanged find it and do not add it twice.
            this.Node.Children.Add(nodeViewModel.Node);
            // Adding raises CollectionChanged, whose handler calls Initialize and assigns the
            // parent; SetParent below then finds it already set.
            this.ChildViewModels.Add(nodeViewModel);
            this.SetParent();
        }

        /// <summary>
        /// Gets all descendants.
        /// </summary>
        public virtual IEnumerable<INodeViewModel> GetDescendants()
        {
            // Both predicates accept everything, so the whole subtree is returned in depth-first
            // pre-order.
            return this.GetDescendants(child => true, child => true);
        }

        /// <summary>
        /// Gets all descendants that match the matchFunc of the recursiveFunc returns true.
        /// </summary>
        public virtual IEnumerable<INodeViewModel> GetDescendants(Func<INodeViewModel, bool> matchFunc, Func<INodeViewModel, bool> recursiveFunc)
        {
            // Lazy iterator; each child is yielded before its descendants. Matching and descending
            // are decided separately, so a node can be returned without being searched, or
            // searched without being returned.
            foreach (INodeViewModel child in this.ChildViewModels)
            {
                if (matchFunc(child))
                {
                    yield return child;
                }

                if (recursiveFunc(child))
                {
                    // The recursion goes through the interface, so a child view model supplies its
                    // own descendants.
                    foreach (var childDescendant in child.GetDescendants(matchFunc, recursiveFunc))
                    {
                        yield return childDescendant;
                    }
                }
            }
        }

        public LanguageLibraryViewModel GetLanguageViewModel(NodeViewModel parentNodeViewModel)
        {
            // Walks upward to the first node that implements ILanguageDictionaryProvider, starting
            // with the given node. It returns null at the top, or when a parent is not a
            // NodeViewModel, since the cast then yields null.
            var langParent = parentNodeViewModel as ILanguageDictionaryProvider;
            if (parentNodeViewModel == null)
                return null;

            if (langParent == null)
                return GetLanguageViewModel(parentNodeViewModel.ParentViewModel as NodeViewModel);
            return langParent.LanguageLibraryViewModel;
        }

        public virtual void Initialize()
        {
            // Parents are assigned before recursing, so each child's OnParentChanged sees this
            // node as its parent.
            this.SetParent();

            //call initialize on children
            foreach (var childViewModel in this.ChildViewModels)
            {
                // Recursive, so the whole subtree is initialized and each child renumbers its own
                // part as well.
                childViewModel.Initialize();
            }

            UpdateNodeIndex();
        }

        public LocalizedProperty GetDefaultLocalizedString(string propName)
        {
            // Looks up the default language; returns null when that language has no entry for this
            // node's Id or no property of that name.
            var vm = GetLanguageViewModel(this);
            var lang = vm.DefaultLanguage;
            return GetLocalizedString(lang, propName);
        }

        /// <summary>
        /// Gets all descendants that have a visualIndex and are visible
        /// </summary>
        public IEnumerable<NodeViewModel> GetFirstLevelDescendantsWithVisualIndex()
        {
            // Visible descendants with a visible index match and stop the descent. Visible ones
            // without an index are passed through so their children are searched, as VisualPath
            // skips them. Hidden ones are left out with their children, which are hidden too.
            Func<INodeViewModel, bool> hasVisibleIndex = vm => vm is NodeViewModel n && n.HasVisibleIndex;
            // Every match is a NodeViewModel because hasVisibleIndex requires it, so the Cast does
            // not fail.
            return GetDescendants(vm => vm.IsVisible && hasVisibleIndex(vm), vm => vm.IsVisible && !hasVisibleIndex(vm)).Cast<NodeViewModel>();
        }

        /// <summary>
        /// Numbering restarts at 1 for each node's visible first-level descendants. For example, if
        /// the children are A(index), B(no index, with child D that has an index) and C(index), then
        /// A gets 1, D gets 2 and C gets 3.
        /// </summary>
        public void UpdateVisualIndexes()
        {
            // The counter is local to each call, so each level starts again at 1.
            var i = 1;
            var firstLeveldescendants = GetFirstLevelDescendantsWithVisualIndex();
            foreach (var descendant in firstLeveldescendants)
            {
                // Setting VisibleIndex rebuilds the descendant's Sequence at once, which works
                // because its numbered ancestors were numbered in an earlier step. For example,
                // VisualPath indexes 2 and 1 give "2.1".
                descendant.VisibleIndex = i++;
                descendant.UpdateVisualIndexes();
            }
        }

        /// <summary>
        /// Gets the parents of this node.
        /// </summary>
        public IEnumerable<INodeViewModel> GetParentViewModels()
        {
            // Lazy, and ordered from the nearest parent up to the root.
            var parent = ParentViewModel;
            while (parent != null)
            {
                yield return parent;
                parent = parent.ParentViewModel;
            }
        }

        /// <summary>
        /// Get the parents but only until the provided func does return true
        /// </summary>
        /// <param name="enoughParents"></param>
        public IEnumerable<INodeViewModel> GetParentViewModels(Func<INodeViewModel, bool> enoughParents)
        {
            // The parent that satisfies enoughParents is still yielded before the walk stops.
            var parent = ParentViewModel;
            while (parent != null)
            {
                yield return parent;
                if (enoughParents(parent))
                    break;
                parent = parent.ParentViewModel;
            }
        }
        /// <summary>
        /// Checks if the node can be deleted.
        /// </summary>
        /// <param name="context">
        /// The context that could provide extra data for the method.
        /// </param>
        /// <returns>
        /// True if the node can be deleted, otherwise false.
        /// </returns>
        public virtual bool CanDelete(IMindmapOperationContext context)
        {
            // The base class allows deletion; derived view models can override this to refuse it.
            return true;
        }

        /// <summary>
        /// Checks if the current node can be copied.
        /// </summary>
        /// <param name="context">
        /// The operation context.
        /// </param>
        /// <returns>
        /// True if the node can be copied, otherwise false.
        /// </returns>
        public virtual bool CanCopy(IMindmapOperationContext context)
        {
            // The base class allows copying; derived view models can override this.
            return true;
        }

        #endregion

        #region Methods

        internal LocalizedProperty GetCurrentLocalizedString(string propName)
        {
            // Same lookup as GetDefaultLocalizedString, but for the current language; it creates
            // nothing when the entry is missing.
            var vm = GetLanguageViewModel(this);
            var lang = vm.CurrentLanguage;
            return GetLocalizedString(lang, propName);
        }

        /// <summary>
        /// Called when the wrapped <see cref="Node"/> is about to change.
        /// </summary>
        /// <param name="oldNode">
        /// The old node.
        /// </param>
        /// <param name="newNode">
        /// The new node.
        /// </param>
        protected virtual void OnNodeChangingOverride(Node oldNode, Node newNode)
        {
        }

        /// <summary>
        /// Sets the parent to all childviewmodels.
        /// </summary>
        protected void SetParent()
        {
            // Only NodeViewModel children get the parent assigned; other INodeViewModel children
            // are left as they are.
            foreach (var childViewModel in this.ChildViewModels.OfType<NodeViewModel>())
            {
                childViewModel.ParentViewModel = this;
            }
        }

        /// <summary>
        /// Called when the parent did change.
        /// </summary>
        /// <param name="oldParent">
        /// The old parent.
        /// </param>
        /// <param name="newParent">
        /// The new parent.
        /// </param>
        protected virtual void OnParentChanged(INodeViewModel oldParent, INodeViewModel newParent)
        {
            // Detaches from the old parent on both trees and drops its visibility subscriptions.
            // Removing from the old parent's ChildViewModels raises that collection's
            // CollectionChanged, which renumbers there.
            if (oldParent != null)
            {
                if (this.Node != null)
                {
                    this.Node.SetParent(null);
                    if (oldParent.Node != null)
                    {
                        if (oldParent.Node.Children.Contains(this.Node))
                        {
                            oldParent.Node.Children.Remove(this.Node);
                        }
                    }
                }

                // The Contains checks skip the removal when a caller has already taken the child
                // out.
                if (oldParent.ChildViewModels.Contains(this))
                {
                    oldParent.ChildViewModels.Remove(this);
                }

                oldParent.IsVisibleChanged -= OnParentPropertyChanged;
                oldParent.AreChildrenVisibleChanged -= OnParentPropertyChanged;
            }

            if (newParent != null)
            {
                // Mirrors the view-model link on the entity tree; the Contains checks keep paths
                // such as AddChild, which have already added the child, from adding it twice.
                this.Node.SetParent(newParent.Node);
                if (!newParent.Node.Children.Contains(this.Node))
                {
                    newParent.Node.Children.Add(this.Node);
                }

                if (!newParent.ChildViewModels.Contains(this))
                {
                    newParent.ChildViewModels.Add(this);
                }
                // Each node listens to its parent, and a change to its own IsVisible raises its
                // own event, so a hide or show cascades down the subtree.
                newParent.IsVisibleChanged += OnParentPropertyChanged;
                newParent.AreChildrenVisibleChanged += OnParentPropertyChanged;
                // Visibility is matched to the new parent right away, and the name is checked
                // against the new siblings.
                UpdateVisibility();
                UpdateStaticName();
            }
        }

        private void UpdateStaticName()
        {
            // Reading Title binds the localized title, so this needs a language provider among the
            // ancestors.
            if (string.IsNullOrEmpty(this.Title))
            {
                return;
            }

            // A new static name is assigned by StaticNameAssigner when Name is empty, or when
            // another sibling with a Node has the same Name. For example, two siblings both named
            // "Step1" lead to reassignment.
            if (string.IsNullOrEmpty(this.Name)
                || (this.ParentViewModel != null
                    && (from sibling in this.ParentViewModel.ChildViewModels.Except(new[] { this })
                        where sibling.Node != null
                        where sibling.Name == this.Name
                        select sibling).Any()))
            {
                var assigner = new StaticNameAssigner();
                assigner.Assign(this.Node, true);
            }
        }

        protected virtual void UpdateVisibility()
        {
            // A node without a parent is always visible.
            if (this.parentViewModel == null)
            {
                IsVisible = true;
                return;
            }
            // Shown only if the parent is visible and shows its children. For example, a visible
            // but collapsed parent hides this node, and the IsVisible setter then passes the
            // change on to this node's children.
            IsVisible = this.parentViewModel.IsVisible && this.parentViewModel.AreChildrenVisible;
        }

        private void OnParentPropertyChanged(object sender, IsVisibleChangedEventArgs args)
        {
            UpdateVisibility();
        }

        private LocalizedProperty GetOrCreateLocalizedString(string propName)
        {
            // Uses the current language and creates the entity and property when they are missing,
            // so a property is returned whenever a language library is found.
            var vm = GetLanguageViewModel(this);
            LocalizedEntity entity = vm.CurrentLanguage[this.node.Id];
            if (entity == null)
            {
                entity = new LocalizedEntity(node.Id);
                vm.CurrentLanguage.AddLocalizedEntity(entity);
            }

            var prop = entity[propName];
            if (prop == null)
            {
                prop = new LocalizedProperty(propName);
                entity.AddProperty(prop);
            }
            return prop;
        }

        private void BuildParents(IList<IHierarchicalNode> parents)
        {
            // Inserting at index 0 while recursing upward leaves the root at the front.
            parents.Insert(0, this);

            // The walk stops at a parent that is not a NodeViewModel.
            var nodeViewModel = this.ParentViewModel as NodeViewModel;
            if (nodeViewModel != null)
            {
                nodeViewModel.BuildParents(parents);
            }
        }

        private LocalizedProperty GetLocalizedString(Language lang, string propName)
        {
            // Read-only lookup that returns null when the entity or property is missing, unlike
            // GetOrCreateLocalizedString.
            var locals = lang[this.node.Id];
            if (locals == null)
                return null;
            var prop = locals[propName];
            if (prop == null)
                return null;
            return prop;
        }

        private void ChildViewModelsOnCollectionChanged(
            object sender,
            NotifyCollectionChangedEventArgs args)
        {
            // Only additions reinitialize, which wires the new child's parent; removals and moves
            // only renumber.
            if (args.NewItems != null && args.NewItems.Count != 0)
            {
                this.Initialize();
            }
            UpdateNodeIndex();
        }

        private void EnsureTextSet()
        {
            // Bound once per language; the culture-change handler clears the field to force a
            // rebind.
            if (titleLocalizedString != null)
                return;

            var vm = GetLanguageViewModel(this);
            if (vm == null)
                throw new ArgumentNullException("ViewModel");
            // Removing before adding keeps a single subscription across rebinds.
            vm.CurrentCultureChanged -= CurrentLanguage_CurrentCultureChanged;
            vm.CurrentCultureChanged += CurrentLanguage_CurrentCultureChanged;


            this.titleLocalizedString = this.GetOrCreateLocalizedString("Title");
            this.titleLocalizedString.PropertyChanged += TitleLocalizedString_PropertyChanged;
            // A Node title seeds an empty localized value, so an existing title shows in a new
            // language without overwriting a translation already there.
            if (!string.IsNullOrEmpty(this.Node.Title))
            {
                if (string.IsNullOrEmpty(this.titleLocalizedString.PropertyValue))
                    this.titleLocalizedString.PropertyValue = this.Node.Title;
            }
        }

        private void EnsureDetailsSet()
        {
            // Rebound by the same culture-change handler as the title.
            if (descriptionLocalizedString != null)
                return;

            this.descriptionLocalizedString = this.GetOrCreateLocalizedString("Description");
            this.descriptionLocalizedString.PropertyChanged += DescriptionLocalizedString_PropertyChanged;
            if (!string.IsNullOrEmpty(this.Node.Description))
            {
                if (string.IsNullOrEmpty(this.descriptionLocalizedString.PropertyValue))
                    this.descriptionLocalizedString.PropertyValue = this.Node.Description;
            }
        }

        private void CurrentLanguage_CurrentCultureChanged(object sender, System.Globalization.CultureInfo e)
        {
            // The cached properties are dropped, and their handlers taken off, so the next Ensure
            // call picks up the property for the new language.
            if (this.titleLocalizedString != null)
                this.titleLocalizedString.PropertyChanged -= TitleLocalizedString_PropertyChanged;
            this.titleLocalizedString = null;
            EnsureTextSet();
            // Raised so bindings read the title again from the new language.
            RaisePropertyChanged("Title");
            if (descriptionLocalizedString != null)
                descriptionLocalizedString.PropertyChanged -= DescriptionLocalizedString_PropertyChanged;
            descriptionLocalizedString = null;
            EnsureDetailsSet();
            RaisePropertyChanged("Description");
        }

        private void TitleLocalizedString_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the value are relayed, for example edits made through the language
            // library.
            if (e.PropertyName == "PropertyValue")
            {
                RaisePropertyChanged("Title");
            }
        }

        private void DescriptionLocalizedString_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PropertyValue")
            {
                RaisePropertyChanged("Description");
            }
        }


        private void UpdateNodeIndex()
        {
            // Renumbering starts at the nearest numbered ancestor, or the root, so every sibling's
            // index is recomputed together.
            var parent = GetNearestParent();
            if (parent != null)
            {
                parent.UpdateVisualIndexes();
            }
        }

        private NodeViewModel GetNearestParent()
        {
            // VisualPath ends with this node when it has a visible index itself; its own number is
            // given by the ancestor above it.
            var parent = VisualPath.LastOrDefault(vm => vm != this);
            // With no numbered ancestor, the root does the numbering.
            return parent ?? (NodeViewModel)Root;
        }

        void UpdateParentalSequence()
        {
            // Joins the indexes in VisualPath with dots. For example, indexes 3, 1 and 2 give
            // "3.1.2".
            var sb = new StringBuilder();
            foreach (var viewModel in VisualPath)
            {
                if (sb.Length > 0)
                    sb.Append(".");
                sb.Append(viewModel.VisibleIndex);
            }
            Sequence = sb.ToString();
        }

        void Node_AnswerChanged(object sender, System.EventArgs e)
        {
            UpdateNodeIndex();
        }
        #endregion

        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    this.RaisePropertyChanged("IsVisible");
                    // PropertyChanged is raised first, then IsVisibleChanged, which children use
                    // to recompute their own visibility.
                    OnIsVisibleChanged(value);
                }
            }
        }

        public string MainColor
        {
            get { return _mainColor; }
            set
            {
                if (_mainColor != value)
                {
                    _mainColor = value;
                    this.RaisePropertyChanged(() => this.MainColor);
                }
            }
        }

        /// <summary>
        /// Exposes the collection created in InitializeMindmapProperties; callers change its
        /// contents but cannot replace it.
        /// </summary>
        public IList<IconItem> Numbers
        {
            get { return _numbers; }
        }

        public IList<IconItem> Icons
        {
            get { return _icons; }
        }

        public MindmapItemType ShapeType
        {
            get { return _shapeType; }
            set
            {
                if (_shapeType != value)
                {
                    _shapeType = value;
                    this.RaisePropertyChanged(() => this.ShapeType);
                }
            }
        }

        public int ChildrenCount
        {
            get { return _childrenCount; }
            set
            {
                if (_childrenCount != value)
                {
                    _childrenCount = value;
                    this.RaisePropertyChanged(() => this.ChildrenCount);
                }
            }
        }

        public Point Position
        {
            get { return _position; }
            set
            {
                if (_position != value)
                {
                    _position = value;
                    this.RaisePropertyChanged(() => this.Position);
                }
            }
        }
        /// <summary>
        /// Runs at the end of the constructor and resets the visibility field without raising
        /// events.
        /// </summary>
        private void InitializeMindmapProperties()
        {
            _isVisible = true;
            _icons = new IconsCollection();
            _numbers = new NumbersCollection();
            // When the collection has items, the first one starts out selected.
            if (Numbers.Count > 0)
            {
                SelectedNumber = Numbers[0];
            }
        }
        public bool AreChildrenVisible
        {
            get { return _areChildrenVisible; }
            set
            {
                if (_areChildrenVisible != value)
                {
                    _areChildrenVisible = value;
                    this.RaisePropertyChanged(() => AreChildrenVisible);
                    // Children subscribed in OnParentChanged recompute their visibility when this
                    // event is raised.
                    OnAreChildrenVisibleChanged(value);
                }
            }
        }

        public IconItem SelectedNumber
        {
            get { return _selectedNumber; }
            set
            {
                if (_selectedNumber != value)
                {
                    _selectedNumber = value;
                    this.RaisePropertyChanged(() => this.SelectedNumber);
                }
            }
        }

        /// <summary>
        /// String form of the Node Id.
        /// </summary>
        public string GetId()
        {
            return this.Id.ToString();
        }

        /// <summary>
        /// The argument carries the new value, but child handlers ignore it and recompute from the
        /// parent's current state.
        /// </summary>
        public event EventHandler<IsVisibleChangedEventArgs> IsVisibleChanged;
        private void OnIsVisibleChanged(bool isVisible)
        {
            // The delegate is copied to a local before the null check, so the check and the call
            // use the same handler list.
            var handler = IsVisibleChanged;
            if (handler != null) handler(this, new IsVisibleChangedEventArgs(isVisible));
        }

        public event EventHandler<IsVisibleChangedEventArgs> AreChildrenVisibleChanged;
        private void OnAreChildrenVisibleChanged(bool isVisible)
        {
            var handler = AreChildrenVisibleChanged;
            if (handler != null) handler(this, new IsVisibleChangedEventArgs(isVisible));
        }
    }
}

/*
 * Base view model for mind-map documents, which works in two stages: Init records the document id
 * and creates a source from the factory, and OnDiagramReady later builds the root node once via
 * CreateRootNode, places it at DiagramCenter and publishes it as Node and RootNode. The collapse
 * and expand commands each build one composite undoable command from ExpandChildren and
 * CollapseChildren and run it through UndoRedoService, ending with a step that raises AutoFit.
 * OnActivated hands the commands to the shared command service and Close removes them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App2;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.ViewModels.Designer.Assets;
using garmeTro.Designer.Core.ViewModels.Documents;
using garmeTro.Designer.Core.ViewModels.MindMap.Source;

namespace garmeTro.Designer.Core.ViewModels.MindMap
{
  public abstract class MindMapViewModelBase : DocumentViewModelBase
  {
    private readonly IMindMapSourceFactory _mindmapSourceFactory;
    private readonly ICommandService _commandService;
    private Guid _id;
    private double _zoom = 0.5;
    private Point _diagramCenter;
    private bool _initialized;
    private IMindmapSource _source;
    private MindMapNodeViewModelBase _rootNode;
    public event EventHandler AutoFit;

    private void OnAutoFit()
    {
      // Copying the delegate first keeps a handler removed on another thread from turning into a
      // null call between the check and the invoke.
      var handler = AutoFit;
      if (handler != null) handler(this, EventArgs.Empty);
    }

    public double Zoom
    {
      get { return _zoom; }
      set
      {
        if (_zoom == value)
          return;
        _zoom = value;
        RaisePropertyChanged(() => Zoom);
      }
    }

    public Point DiagramCenter
    {
      get { return _diagramCenter; }
      set
      {
        if (_diagramCenter == value)
          return;
        _diagramCenter = value;
        RaisePropertyChanged(() => DiagramCenter);
      }
    }

    public IMindmapSource Source
    {
      get { return _source; }
      set
      {
        if (_source == value)
          return;
        _source = value;
        RaisePropertyChanged(() => Source);
      }
    }

    public MindMapNodeViewModelBase RootNode
    {
      get { return _rootNode; }
      set
      {
        if (_rootNode == value)
          return;
        _rootNode = value;
        RaisePropertyChanged(() => RootNode);
      }
    }

    public NodeTypeSelectorViewModel NodeSelector
    {
      // Reads straight through Source, so it throws until Init has created a source.
      get { return Source.NodeTypeSelector; }
    }

    protected Guid MindMapId
    {
      get { return _id; }
    }

    protected IMindMapSourceFactory MindmapSourceFactory
    {
      get { return _mindmapSourceFactory; }
    }

    protected MindMapViewModelBase(
      IMindMapSourceFactory mindmapSourceFactory,
      IStateService stateService,
      IUndoRedoService undoRedoService,
      IMvxMessenger messenger,
      ICommandService commandService)
      : base(stateService, undoRedoService, messenger)
    {
      _mindmapSourceFactory = mindmapSourceFactory;
      _commandService = commandService;
    }

    protected abstract MindMapNodeViewModelBase CreateRootNode();

    private IMvxCommand _collapseToFirstCommand;

    public IMvxCommand CollapseToFirstCommand
    {
      // Created on first use and cached, so OnActivated and Close pass the same instance to the
      // command service.
      get { return _collapseToFirstCommand ?? (_collapseToFirstCommand = new MvxCommand(CollapseToFirst)); }
    }

    /// <summary>
    /// Shows the root's children and hides each child's children; e.g. root collapsed with A
    /// expanded and B collapsed gives root expanded, A collapsed and B untouched.
    /// </summary>
    private void CollapseToFirst()
    {
      if (RootNode == null)
        return;
      var c = new CompositeCommand(EmbeddedStrings.GetString(3889), null, null, null, false, null);
      c.AddCommand(ExpandChildren(new[] {RootNode}));
      c.AddCommand(CollapseChildren(RootNode.ChildViewModels));
      // The same delegate runs on execute and undo, so the view refits after an undo as well.
      c.AddCommand(new RelayCommand(EmbeddedStrings.GetString(3936), o => OnAutoFit(), o => OnAutoFit(), null));
      UndoRedoService.ExecuteCommand(c, null);
    }

    private IMvxCommand _collapseToSecondCommand;

    public IMvxCommand CollapseToSecondCommand
    {
      get { return _collapseToSecondCommand ?? (_collapseToSecondCommand = new MvxCommand(CollapseToSecond)); }
    }

    /// <summary>
    /// Shows the root and its children but hides the grandchildren, skipping nodes already in the
    /// target state.
    /// </summary>
    private void CollapseToSecond()
    {
      if (RootNode == null)
        return;
      var c = new CompositeCommand(EmbeddedStrings.GetString(3889), null, null, null, false, null);
      c.AddCommand(ExpandChildren(new[] {RootNode}));
      c.AddCommand(ExpandChildren(RootNode.ChildViewModels));
      foreach (var node in RootNode.ChildViewModels)
        c.AddCommand(CollapseChildren(node.ChildViewModels));
      c.AddCommand(new RelayCommand(EmbeddedStrings.GetString(3936), o => OnAutoFit(), o => OnAutoFit(), null));
      UndoRedoService.ExecuteCommand(c, null);
    }

    private IMvxCommand _expandAllCommand;

    public IMvxCommand ExpandAllCommand
    {
      get { return _expandAllCommand ?? (_expandAllCommand = new MvxCommand(ExpandAll)); }
    }

    private void ExpandAll()
    {
      // Does nothing until OnDiagramReady has set RootNode.
      if (RootNode == null)
        return;
      var c = new CompositeCommand(EmbeddedStrings.GetString(3951), null, null, null, false, null);
      // Expand all nodes
      c.AddCommand(ExpandChildren(new[] {RootNode}));
      c.AddCommand(ExpandChildren(RootNode.ChildViewModels));
      // Child lists and visibility are read while the composite is built, before any step
      // executes.
      foreach (var node in RootNode.GetDescendants())
        c.AddCommand(ExpandChildren(node.ChildViewModels));
      c.AddCommand(new RelayCommand(EmbeddedStrings.GetString(3936), o => OnAutoFit(), o => OnAutoFit(), null));
      UndoRedoService.ExecuteCommand(c, null);
    }

    /// <summary>
    /// Marks the document selected every time; a repeat call with the same id returns early and
    /// keeps the source and root, while a new id clears _initialized so OnDiagramReady builds a
    /// fresh root.
    /// </summary>
    public void Init(Guid id)
    {
      IsSelected = true;
      if (MindMapId == id)
        return;
      _id = id;
      _initialized = false;
      // Assigned to the field without notification; OnDiagramReady raises the change for Source.
      _source = MindmapSourceFactory.CreateInstance(UndoRedoService);
    }

    public bool CanReuse(Guid id)
    {
      return MindMapId == id;
    }

    /// <summary>
    /// Requires Init to have run first, since it uses Source; the flag makes repeat calls do
    /// nothing until Init receives a new id.
    /// </summary>
    public void OnDiagramReady()
    {
      if (_initialized)
        return;
      _initialized = true;
      var rootNode = CreateRootNode();
      Source.AddMainIdea(rootNode, DiagramCenter);
      RaisePropertyChanged(() => Source);
      // The cast throws InvalidCastException if the root's node is not a LocalizedNode.
      Node = (LocalizedNode)rootNode.Node;
      RootNode = rootNode;
      rootNode.BringIntoView();
    }

    public override void OnActivated()
    {
      base.OnActivated();
      _commandService.CollapseToFirstCommand = CollapseToFirstCommand;
      _commandService.CollapseToSecondCommand = CollapseToSecondCommand;
      _commandService.ExpandAllCommand = ExpandAllCommand;
    }

    public override void Close()
    {
      _commandService.RemoveCommand(CollapseToFirstCommand);
      _commandService.RemoveCommand(CollapseToSecondCommand);
      _commandService.RemoveCommand(ExpandAllCommand);
      base.Close();
    }

    /// <summary>
    /// Adds one step for each node that currently shows its children, hiding them on execute and
    /// showing them again on undo; an empty input gives an empty composite.
    /// </summary>
    private IUndoableCommand CollapseChildren(IEnumerable<INodeViewModel> nodes)
    {
      var c = new CompositeCommand(EmbeddedStrings.GetString(3972), null, null, null, true, null);
      foreach (var node in nodes.Where(n => n.AreChildrenVisible))
        c.AddCommand(new RelayCommand(EmbeddedStrings.GetString(3997),
                        o => node.AreChildrenVisible = false,
                        o => node.AreChildrenVisible = true, null));
      return c;
    }

    /// <summary>
    /// Mirror of CollapseChildren: only nodes whose children are hidden get a step, which shows
    /// them on execute and hides them on undo.
    /// </summary>
    private IUndoableCommand ExpandChildren(IEnumerable<INodeViewModel> nodes)
    {
      var c = new CompositeCommand(EmbeddedStrings.GetString(3972), null, null, null, true, null);
      foreach (var node in nodes.Where(n => !n.AreChildrenVisible))
        c.AddCommand(new RelayCommand(EmbeddedStrings.GetString(3997),
                        o => node.AreChildrenVisible = true,
                        o => node.AreChildrenVisible = false, null));
      return c;
    }
  }
}

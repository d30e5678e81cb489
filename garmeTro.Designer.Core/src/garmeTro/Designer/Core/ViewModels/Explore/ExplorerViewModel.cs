/*
 * Backs a docked explorer tree for the current workbook's SopSetup model. It keeps AvailableForms
 * and AvailableVobs, collections of menu view models, in step with the model's own form and vob
 * lists, and builds four top-level WorkbookItems: the workbook node and the form, vob and asset
 * headers. The model comes from the state service in Init or from a SopChangedMessage; each
 * assignment moves event handlers from the old model to the new one, refreshes command
 * availability and rebuilds the tree. Selecting an item fills Selection, SelectedForm and
 * SelectedVob, which gate the Edit, Delete and Translate commands, and Init publishes the lazily
 * created commands to the command service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;

using App2;
using garmeTro.Core.Interfaces;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.Platform;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Entities.Sop.Nodes.Factories;
using garmeTro.Core.Utils;
using garmeTro.Platform.Core.Messages;

namespace garmeTro.Designer.Core.ViewModels.Explore
{   
	/// <summary>
	/// Registers itself as the state service's explorer when activated and drops that registration
	/// on Close; it asks to be a singleton, docked left, pinnable, not floating and not closable.
	/// </summary>
	public class ExplorerViewModel : DirtyViewModelBase, IViewModelLifeCycleInfo, IDockableViewModel, ICloseable, ISelectionScope, IUndoRedoScope, IScope
	{
	    #region Fields

	    /// <summary>
	    /// Set only through SelectedItem by an as-cast, so it is null whenever the selected item is
	    /// not a vob menu view model.
	    /// </summary>
	    private IVobMenuViewModel _selectedVob;
        private IFormMenuViewModel _selectedForm;
        private readonly IStateService _stateService;
        private readonly ICommandService _commandService;
        private readonly IMvxMessenger _messenger;
	    private readonly IUndoRedoService _undoRedoService;
        private readonly IMessageBoxService _messageBoxService;
	    private readonly LicenseService _licenseService;
        private readonly ILocalizationService _localizationService; 

        /// <summary>
        /// Holding the token keeps the subscription alive, because the MvvmCross messenger
        /// subscribes with a weak reference by default.
        /// </summary>
        private MvxSubscriptionToken _sopChangedToken;

        private SopSetup _model;

        private object _selectedItem;
        private IMvxCommand _newFormCommand;
        private IMvxCommand _deleteCommand;
        private IMvxCommand _editCommand;
        private IMvxCommand _newAssetCommand;
        private IMvxCommand _translateCommand;
        private string _title;

        /// <summary>
        /// These collection instances are never replaced, only cleared or edited, so the header
        /// items built in UpdateMenuItemsForWorkbookItems and any bound views keep seeing the
        /// current contents.
        /// </summary>
        private ObservableCollection<IVobMenuViewModel> _availableVobs = new ObservableCollection<IVobMenuViewModel>();
        private ObservableCollection<IFormMenuViewModel> _availableForms = new ObservableCollection<IFormMenuViewModel>();
        private ObservableCollection<IFormMenuViewModel> _mandatoryForms = new ObservableCollection<IFormMenuViewModel>();

        /// <summary>
        /// Readonly and rebuilt in place, so bindings to WorkbookItems stay valid across model
        /// changes.
        /// </summary>
        private readonly ObservableCollection<Object> _workbookItems = new ObservableCollection<Object>();
        private ObservableCollection<ContextMenuItem> _contextOperations = new ObservableCollection<ContextMenuItem>();

        private IMvxCommand _newVobCommand;

        /// <summary>
        /// Holds at most one item, the current SelectedItem, or nothing when the selection is null.
        /// </summary>
        readonly IList<object> _selection = new ObservableCollection<object>();

        #endregion

        #region Constructors

        public ExplorerViewModel(IStateService stateService, ICommandService commandService,
            IMvxMessenger messenger, IUndoRedoService undoRedoService, IMessageBoxService messageBoxService, 
            LicenseService licenseService, ILocalizationService localizationService)
        {
            _stateService = stateService;
            _commandService = commandService;
            _messenger = messenger;
            _undoRedoService = undoRedoService;
            _messageBoxService = messageBoxService;
            _licenseService = licenseService;
            _localizationService = localizationService;

            // Subscribing in the constructor means a workbook switch is picked up even before Init
            // runs; the handler only reassigns Model.
            _sopChangedToken = _messenger.Subscribe<SopChangedMessage>(msg => OnSopChangedMessageReceived(msg));
        }

        /// <summary>
        /// Model is assigned before the commands are published, so its setter has already created
        /// the commands lazily through RaiseCommandsCanExecuteChanged and the command service
        /// receives those same instances.
        /// </summary>
        public void Init()
	    {
            Title = Resources.Coordinator;

            // With no workbook open the model is null, and the setter then clears the menu
            // collections and leaves the tree empty.
            Model = _stateService.CurrentWorkbook == null 
                ? null 
                : _stateService.CurrentWorkbook.Model;

            // Other parts of the UI that invoke commands through the command service therefore run
            // these exact instances and share their CanExecute state.
            _commandService.NewFormCommand = NewFormCommand;
            _commandService.EditCommand = EditCommand;
            _commandService.DeleteCommand = DeleteCommand;
            _commandService.NewVobCommand = NewVobCommand;
            _commandService.NewAssetCommand = NewAssetCommand;
            _commandService.TranslateCommand = TranslateCommand;
        }

        /// <summary>
        /// A message without a workbook access clears the model, so the explorer empties when the
        /// workbook is closed.
        /// </summary>
        private void OnSopChangedMessageReceived(SopChangedMessage message)
	    {
            Model = message.NewWorkbookAccess == null
               ? null
               : message.NewWorkbookAccess.Model;
	    }

        #endregion

        #region IExploreViewModel impl

        /// <summary>
        /// The setter raises no change notification, so a new value only shows if it is set before
        /// the view binds, as Init does.
        /// </summary>
        public string Title
	    {
	        get { return _title; }
	        set { _title = value; }
	    }

	    public IList<object> WorkbookItems
	    {
	        get { return _workbookItems; }
	    }

	    public SopSetup Model
	    {
	        get { return _model; }
	        // The order matters: handlers are moved first, then commands are refreshed, the
	        // top-level items rebuilt, and finally Update syncs the form and vob lists the headers
	        // point to.
	        set
	        {
                // Reference equality; assigning the same model again skips the detach, reattach
                // and full rebuild.
                if (_model == value) { return; }

                // Detaching before the swap stops the old model's events from re-running Update
                // against the new model.
                if (_model != null)
	            {
	                _model.DescendantPropertyChanged -= model_DescendantPropertyChanged;
                    _model.AvailableVobs.CollectionChanged -= AvailableList_CollectionChanged;
                    _model.AvailableForms.CollectionChanged -= AvailableList_CollectionChanged;
	            }

	            _model = value;
	            RaisePropertyChanged(() => Model);

                if (_model != null)
                { 
                    _model.DescendantPropertyChanged += model_DescendantPropertyChanged;
                    _model.AvailableVobs.CollectionChanged += AvailableList_CollectionChanged;
                    _model.AvailableForms.CollectionChanged += AvailableList_CollectionChanged;
                }

                RaiseCommandsCanExecuteChanged();
                UpdateMenuItemsForWorkbookItems();
                Update();
	        }
	    }

        /// <summary>
        /// Only these four commands depend on the model; TranslateCommand is refreshed from
        /// SelectedItem instead.
        /// </summary>
        private void RaiseCommandsCanExecuteChanged()
        {
            NewFormCommand.RaiseCanExecuteChanged();
            EditCommand.RaiseCanExecuteChanged();
            DeleteCommand.RaiseCanExecuteChanged();
            NewVobCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Clears first and then returns on a null model, so without a model the tree has no items
        /// at all.
        /// </summary>
        private void UpdateMenuItemsForWorkbookItems()
	    {
            _workbookItems.Clear();
            if(Model == null){ return; }

            var workbookHeaderItems = new List<MenuHeaderViewModel>();

            // The workbook node gets an empty header list and no context items of its own.
            var workbookItem = new WorkbookMenuViewModel(Model, Resources.Workbook, workbookHeaderItems,
                UndoRedoService, MessageBoxService, new List<ContextMenuItem>());

            var formHeaderItems = new[]
            {
                new ContextMenuItem(Resources.Create, Resources.New, NewFormCommand)
            };
            var availableFormsHeaderItem = new MenuHeaderViewModel(Resources.Form,
                Resources.Forms, AvailableForms, formHeaderItems);

            var vobHeaderItems = new[]
            {
                new ContextMenuItem(Resources.Create, Resources.New, NewVobCommand)
            };
            var availableVobsHeaderItem = new MenuHeaderViewModel(Resources.Vob,
                Resources.Forms, AvailableVobs, vobHeaderItems);

            var assetHeaderItems = new[]
            {
                new ContextMenuItem(Resources.Create, Resources.New, NewAssetCommand)
            };
            // The asset header is built with null instead of a child collection, so it has a
            // create command but no entries beneath it.
            var availableAssetsHeaderItem = new MenuHeaderViewModel(Resources.Asset,
                Resources.Forms, null, assetHeaderItems);

            _workbookItems.Add(workbookItem);
            _workbookItems.Add(availableFormsHeaderItem);
            _workbookItems.Add(availableVobsHeaderItem);
            _workbookItems.Add(availableAssetsHeaderItem);
        } 

        #endregion

        #region Explore items impl

        public ObservableCollection<IVobMenuViewModel> AvailableVobs
        {
            get { return _availableVobs; }
        }

        public ObservableCollection<IFormMenuViewModel> AvailableForms
        {
            get { return _availableForms; }
        }

        public ObservableCollection<IFormMenuViewModel> MandatoryForms
        {
            get { return _mandatoryForms; }
        }

        #endregion

        #region Selected item

        /// <summary>
        /// A selected item that is neither a form nor a vob view model, for example the workbook
        /// node, sets both typed selections to null, which leaves Edit and Delete disabled but
        /// Translate enabled.
        /// </summary>
        public object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Reference check, so reselecting the same item raises no notifications and leaves
                // Selection unchanged.
                if(_selectedItem == value){ return;}

                _selectedItem = value;
                UpdateSelectionForItem(value);
                SelectedForm = value as IFormMenuViewModel;
                SelectedVob = value as IVobMenuViewModel;

                EditCommand.RaiseCanExecuteChanged();
                DeleteCommand.RaiseCanExecuteChanged();
                TranslateCommand.RaiseCanExecuteChanged();

                RaisePropertyChanged(() => SelectedItem);    
            }
        }

        /// <summary>
        /// Changing the form selection re-queries NewFormCommand, whose CanExecute depends only on
        /// a loaded workbook.
        /// </summary>
        public IFormMenuViewModel SelectedForm
        {
            get { return _selectedForm; }
            set 
            { 
                if (_selectedForm != value)
                {
                    _selectedForm = value;
                    RaisePropertyChanged(() => SelectedForm);
                    NewFormCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public IVobMenuViewModel SelectedVob
        {
            get { return _selectedVob; }
            set 
            { 
                if (_selectedVob != value)
                {
                    _selectedVob = value;
                    RaisePropertyChanged(() => SelectedVob);
                    NewVobCommand.RaiseCanExecuteChanged();
                }
            }
        }

        #endregion

        #region Context items

        public ObservableCollection<ContextMenuItem> ContextOperations
        {
            get { return _contextOperations; }
            private set
            {
                if (_contextOperations != value)
                {
                    _contextOperations = value;
                    RaisePropertyChanged(() => ContextOperations);
                }
            }
        }

        /// <summary>
        /// A non-null provider replaces the whole collection, raising a ContextOperations change; a
        /// null one empties the existing collection in place, raising no property change.
        /// </summary>
        public void PreapreContextOperationsForItem(IContextMenuItemsProvider menuViewModel)
        {
            if(menuViewModel!=null) { ContextOperations = new ObservableCollection<ContextMenuItem>(menuViewModel.GetContextMenuItems()); }
            else{ContextOperations.Clear();}
        }

        #endregion

        #region Commands

        #region New form

        public IMvxCommand NewFormCommand
        {
            get
            {
                // The action repeats the CanExecute check because the command can also be run
                // through the command service, showing a message instead of failing when no
                // workbook is loaded.
                return _newFormCommand ?? (_newFormCommand = new MvxCommand(() =>
                {
                    var localization = _localizationService;
                    if (!CanCreateWorkbookElements())
                    {
                        MessageBoxService.ShowInfoBox(Resources.NoWbLoaded, Resources.Warning_title);
                        return;
                    }

                    // A limit of zero or below means no limit. With a limit of 5 and five forms
                    // listed, the user sees a message with the limit and nothing is added.
                    var formsLimit = _licenseService.PrimaryFeatureLimit;
                    if (formsLimit > 0)
                    {
                        // Counts the view-model list, which Update keeps matched to the model's
                        // forms.
                        if (AvailableForms.Count >= formsLimit)
                       {
                          MessageBoxService.ShowInfoBox(Resources.YouCanNotAddNewForms, "Warning", formsLimit);
                          return;
                       }
                    }

                    var factory = new FormFactory(string.Empty);
                    var form = factory.CreateInstance();
                    string newEntityTitle = localization.GetString(Resources.Form);
                    // Taken from the model rather than the view models, so every existing form
                    // title counts as occupied.
                    List<string> names = _stateService.CurrentWorkbook.Model.AvailableForms.Select(x => x.Title).ToList();
                    form.Title = GetNameProposal(newEntityTitle, names);
                    _stateService.CurrentWorkbook.AddForm(form);

                    // Opens the form editor by the new form's id right after it is added to the
                    // workbook.
                    ShowViewModel<Designer.Forms.FormDocumentViewModel>(new EntityIdRequest<Guid>(form.Id));
                }, CanCreateWorkbookElements));
            }
        }
        #endregion

        /// <summary>
        /// Proposes non clashing title for entitiy. Proper name is passed with proposeFromTitle, alredy existing names can be passed with occupiedNames param.
        /// </summary>
       private string GetNameProposal(string proposeFromTitle, IEnumerable<string> occupiedNames)
        {
            // Comparison is exact and case-sensitive. With names {"Form", "Form (1)"} and title
            // "Form", the first check fails, i = 1 gives the taken "Form (1)", and i = 2 returns
            // "Form (2)".
            if (!occupiedNames.Any(x => string.Equals(x, proposeFromTitle)))
                return proposeFromTitle;

            var actualTitle = proposeFromTitle;

            // If every candidate up to i = 999 is taken, the loop ends and the last candidate,
            // "... (999)", is returned as it stands.
            for (int i = 1; i < 1000; i++ )
            {
                // Invariant culture keeps the number format from following the user's culture
                // settings.
                actualTitle = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} ({1:D})", proposeFromTitle, i);
                if (!occupiedNames.Any(x => string.Equals(x, actualTitle)))
                    break;
            }

            return actualTitle;
        }


        #region New Vob

        public IMvxCommand NewVobCommand
        {
            get
            {
               return _newVobCommand ?? (_newVobCommand = new MvxCommand(() =>
               {
                   var localization = _localizationService;
                   if (!CanCreateWorkbookElements())
                   {
                       MessageBoxService.ShowInfoBox(Resources.NoWbLoaded, Resources.Warning_title);
                       return;
                   }
                   // Mirrors the form limit using the secondary feature limit: zero or below means
                   // unlimited, otherwise the count of listed vobs must stay below it.
                   var vobsLimit = _licenseService.SecondaryFeatureLimit;
                    if (vobsLimit > 0)
                   {
                       if (AvailableVobs.Count >= vobsLimit)
                       {
                          MessageBoxService.ShowInfoBox(Resources.YouCanNotAddNewVobs, "Warning", vobsLimit);
                          return;
                       }
                   }

                   var factory = new VobFactory(string.Empty);
                   var vob = factory.CreateInstance();
                   string newEntityTitle = localization.GetString(Resources.Vob);
                   List<string> names = _stateService.CurrentWorkbook.Model.AvailableVobs.Select(x => x.Title).ToList();
                   vob.Title = GetNameProposal(newEntityTitle, names);
                   _stateService.CurrentWorkbook.AddVob(vob);

                   ShowViewModel<Designer.Observations.VobDocumentViewModel>(new EntityIdRequest<Guid>(vob.Id));
               }, CanCreateWorkbookElements));
            }
        }
        #endregion

        #region Delete

        /// <summary>
        /// Each selected kind asks for its own confirmation, and both dialogs default to No, so
        /// dismissing a dialog removes nothing.
        /// </summary>
        public IMvxCommand DeleteCommand
        {
            get
            {
                return _deleteCommand ?? (_deleteCommand = new MvxCommand(() =>
                {
                    if (SelectedVob != null && MessageBoxService.ShowYesNoQuestionBox(Resources.ConfirmDeleteVob_mbox_msg, Resources.ConfirmDeleteVob_mbox_title, MessageBoxResult.No))
                    {
                         _stateService.CurrentWorkbook.RemoveVob(SelectedVob.Node);
                    }
                    if (SelectedForm != null && MessageBoxService.ShowYesNoQuestionBox(Resources.ConfirmDeleteForm_mbox_msg, Resources.ConfirmDeleteForm_mbox_title, MessageBoxResult.No)) 
                    {  
                         _stateService.CurrentWorkbook.RemoveForm(SelectedForm.Node);
                    }
                }, () => SelectedForm != null || SelectedVob != null));
            }
        }
        #endregion

        #region Edit

        public IMvxCommand EditCommand
        {
            get
            {
                // A selected form takes precedence over a selected vob; each opens its document
                // editor by the node's id.
                return _editCommand ?? (_editCommand = new MvxCommand(() =>
                {
                    if (SelectedForm != null)
                    {
                        ShowViewModel<Designer.Forms.FormDocumentViewModel>(new EntityIdRequest<Guid>(SelectedForm.Node.Id));
                    }
                    else if (SelectedVob != null)
                    {
                        ShowViewModel<Designer.Observations.VobDocumentViewModel>(new EntityIdRequest<Guid>(SelectedVob.Node.Id));
                    }
                }, () => SelectedForm != null || SelectedVob != null));
            }
        }
        #endregion

        #region New asset impl
        public IMvxCommand NewAssetCommand
        {
            get
            {
                // Enabled whenever a workbook is loaded, through the same check as form and vob
                // creation.
                return _newAssetCommand ?? (_newAssetCommand = new MvxCommand(() =>
                {
                    MessageBoxService.ShowInfoBox("TODO","Warning"); 
                }, CanCreateWorkbookElements));
            }
        }
        #endregion

        #region Translate impl
        public IMvxCommand TranslateCommand
        {
            get
            {
                // Besides a form or vob, selecting the workbook node also enables this command.
                return _translateCommand ?? (_translateCommand = new MvxCommand(() =>
                {
                    _messageBoxService.ShowInfoBox("TODO", "Warning"); 
                }, () => SelectedForm != null || SelectedVob != null ||  SelectedItem is WorkbookMenuViewModel));
            }
        }
        #endregion

        #endregion

        #region Model update

        /// <summary>
        /// Called from the Model setter and on every change to either model list; without a model
        /// the form and vob menu lists are emptied.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            if (Model == null)
            {
                ClearMenuItems();
                return;
            }

            UpdateMenuItemsWithModel();
        }

        private void ClearMenuItems()
        {
            AvailableForms.Clear();
            AvailableVobs.Clear();
        }

        /// <summary>
        /// Only a Form's AvailableForFormSection change re-syncs anything, and only the form list;
        /// other descendant property changes are ignored.
        /// </summary>
        private void model_DescendantPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is Form)
            {
                if (e.PropertyName == PropertyHlp.GetPropertyName<Form>(x => x.AvailableForFormSection))
                {
                    UpdateItemMenuOnFormAvailabilityForFormSectionChange();
                }
            }
        }

        private void UpdateMenuItemsWithModel()
        {
            var vobs = Model.AvailableVobs;
            // The selector avm => avm.Node pairs each view model with its model entry, and AddVob
            // and RemoveVob are the callbacks that create or drop menu entries.
            UpdateVmCollection(AvailableVobs, vobs, avm => avm.Node,
                AddVob, RemoveVob);

            UpdateItemMenuOnFormAvailabilityForFormSectionChange();
        }

        private void UpdateItemMenuOnFormAvailabilityForFormSectionChange()
        {
            // The model's forms are copied into a new collection, and that copy is what the forms
            // menu is synced against.
            var forms = new ObservableCollection<Form>(Model.AvailableForms);
            UpdateVmCollection(AvailableForms, forms, avm => avm.Node,
                AddForm, RemoveForm);
        }

        private void AddVob(Vob vob)
        {
            // Each vob is wrapped in a FindingsMenuViewModel that shares the model's referenced
            // equipment types and this view model's services.
            AvailableVobs.Add(new FindingsMenuViewModel(vob, Resources.VobItem, Model.ReferencedEquipmentTypes, _stateService, _messageBoxService, UndoRedoService));
        }

        private void RemoveVob(IVobMenuViewModel vobMenuViewModel)
        {
            AvailableVobs.Remove(vobMenuViewModel);
        }

        private void AddForm(Form form)
        {
            AvailableForms.Add(new FormMenuViewModel(form, Resources.FormItem, Model.ReferencedEquipmentTypes, _stateService, _messageBoxService, UndoRedoService));
        }

        private void RemoveForm(IFormMenuViewModel formMenuViewModel)
        {
            AvailableForms.Remove(formMenuViewModel);
        }

        #endregion

        #region CanExecute helpers

        /// <summary>
        /// The only precondition for creating elements is that a workbook is loaded.
        /// </summary>
        private bool CanCreateWorkbookElements()
        {
            return _stateService.CurrentWorkbook != null;
        }

        #endregion

        /// <summary>
        /// Handles both model lists; any change in either re-runs the full Update.
        /// </summary>
        void AvailableList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Update();
        }

        #region IViewModelLifeCycleInfo

        public bool IsSingleton
        {
            get { return true; }
        }

        public bool CanFloat
        {
            get { return false; }
        }

        #endregion

        #region ICloseable impl

        /// <summary>
        /// Clears the registration only when it points at this instance, so closing an older
        /// explorer does not unregister a newer one.
        /// </summary>
        public void Close()
        {
            if (_stateService.ExplorerViewModel == this)
            {
                _stateService.ExplorerViewModel = null;
            }
            Close(this);
        }

        /// <summary>
        /// The explorer never offers to close through the UI.
        /// </summary>
        public bool CanClose
        {
            get { return false; }
        }

        #endregion

        #region IDockableViewModel impl

        public bool CanPin
        {
            get { return true; }
        }

        public DockPosition PreferredDock
        {
            get
            {
                return DockPosition.Left;
            }
        }

        /// <summary>
        /// Makes this instance the explorer the state service hands out while it is active.
        /// </summary>
        public void OnActivated()
        {
            _stateService.ExplorerViewModel = this;
        }
        public void OnDeactivated()
        {

        }
        #endregion

        #region ISelectionScope impl

        public IList<object> Selection { get { return _selection; } }

        /// <summary>
        /// Clearing first keeps Selection to a single item; a null item leaves it empty.
        /// </summary>
        private void UpdateSelectionForItem(object item)
        {
            Selection.Clear();
            if(item != null)
            {
                Selection.Add(item);
            }
        }

        #endregion

        #region IUndoRedoScope implementation

        public IUndoRedoService UndoRedoService
        {
            get { return _undoRedoService; }
        }

        #endregion

        /// <summary>
        /// The same service as the _messageBoxService field, exposed to derived classes.
        /// </summary>
        protected IMessageBoxService MessageBoxService { get { return _messageBoxService; } }
	}
}

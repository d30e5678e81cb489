/*
 * Manages the designer's workbench: it hands its file commands (open, import, new, save, save as,
 * save as new workbook, close, change license) to a shared command service and runs each command
 * against the shared state service. On Start it checks the stored license, offers the license
 * dialog when the check fails, and then shows the explorer and property editor views. The state
 * service holds the current workbook, its file path and the dirty and new flags. The workbook
 * service creates and saves workbooks. A WorkbookStateMessage subscription refreshes the enabled
 * state of the workbook commands. Saving runs SaveExecute, then SaveAsFile or SaveFile, then
 * SaveWorkbookTo, and ConfirmClose decides whether a window close may go ahead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Services;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.Messages;
using garmeTro.Designer.Core.ViewModels;
using garmeTro.Designer.Core.ViewModels.Explore;
using garmeTro.Platform.Core.Interfaces;
using garmeTro.Platform.Core.Messages;
using garmeTro.Platform.Core.Services;

namespace App2
{
	public class WorkbenchViewModel : ViewModelBase
	{
		#region Fields

		/// <summary>
		/// Shared command service; Start copies this view model's commands into it so other parts
		/// of the UI invoke the same instances.
		/// </summary>
		readonly ICommandService _mainCommands;
		/// <summary>
		/// Holds the current workbook, its path and the IsDirty, IsNewWorkbook and CanSave flags;
		/// every command below reads or writes it.
		/// </summary>
		readonly IStateService _stateService;
		readonly IMvxMessenger _messenger;
		readonly IFileDialogService _fileDialogService;
		readonly IWorkbookService _workbookService;
		readonly IFileSystemService _fileSystemService;
		readonly LicenseService _licensingService;
		readonly IDialogService _dialogService;
		readonly ILocalizationService _localizationService;

		/// <summary>
		/// Backing fields for the bindable view flags below; their setters notify only when the
		/// value actually changes.
		/// </summary>
		private bool _isMainViewEnabled;
		private bool _isWelcomeViewVisible;
		private bool _isUnlockApplicationViewVisible;
		private bool _isPriorityCategoryListViewVisible;

		private bool _isTextFocused;
		private string _licenceText;

		/// <summary>
		/// Kept in a field because the MvvmCross messenger drops a subscription once its token is
		/// garbage collected.
		/// </summary>
		private readonly MvxSubscriptionToken _workbookStateChangedToken;

		#endregion

		#region Constructor
		
		public WorkbenchViewModel(ICommandService mainCommands, IStateService stateService, IMvxMessenger messenger, 
			IFileDialogService fileDialogService, 
			IWorkbookService workbookService,
			IFileSystemService fileSystemService,
			LicenseService licensingService,
			IDialogService dialogService,
			ILocalizationService localizationService)
		{
			// Save the injected objects
			_mainCommands = mainCommands;
			_stateService = stateService;
			_messenger = messenger;
			_fileDialogService = fileDialogService;
			_workbookService = workbookService;
			_fileSystemService = fileSystemService;
			_licensingService = licensingService;
			_dialogService = dialogService;
			_localizationService = localizationService;

			_workbookStateChangedToken = messenger.Subscribe<WorkbookStateMessage>(OnWorkbookStateChanged);

		}

		/// <summary>
		/// Re-queries CanExecute on six commands after the workbook state changes; ImportCommand is
		/// left out because its CanExecute always returns true.
		/// </summary>
		private void OnWorkbookStateChanged(WorkbookStateMessage message)
		{
			// Reading the property creates the command on first use, so the later binding gets
			// this same instance.
			SaveCommand.RaiseCanExecuteChanged();
			SaveAsCommand.RaiseCanExecuteChanged();
			CloseCommand.RaiseCanExecuteChanged();
			OpenCommand.RaiseCanExecuteChanged();
			CreateNewCommand.RaiseCanExecuteChanged();
			SaveAsNewWorkbookCommand.RaiseCanExecuteChanged();
		}

		#endregion

		#region Public Methods

		public override void Start()
		{
			base.Start();

			//Set the commands on the mainCommands service
			_mainCommands.OpenCommand = OpenCommand;
			_mainCommands.CloseCommand = CloseCommand;
			_mainCommands.SaveAsCommand = SaveAsCommand;
			_mainCommands.SaveCommand = SaveCommand;
			_mainCommands.NewCommand = CreateNewCommand;
			_mainCommands.ImportCommand = ImportCommand;
			_mainCommands.ChangeLicenseCommand = ChangeLicenseCommand;
			_mainCommands.SaveAsNewWorkbookCommand = SaveAsNewWorkbookCommand;

			// check if we an any missing licenses -> if yes prompt to add license ( we cannot start the application without one)
			IEnumerable<string> missingProductIds;

			// The license dialog is shown modally; the second validation reads whatever license
			// the dialog stored.
			if (!_licensingService.TryValidateStoredLicense(out missingProductIds))
			{
				_dialogService.ShowDialog(new ImportLicenseDialogViewModel(true, _licensingService, _fileDialogService, _fileSystemService));

				// still some license are missing -> shutdown the application
				if (!_licensingService.TryValidateStoredLicense(out missingProductIds))
				{
					Close(this);
				}
			}

			// Explorer first, then property editor; both are shown after the license check.
			ShowViewModel<ExplorerViewModel>();
			ShowViewModel<PropertyEditorViewModel>();
		}

		#region Commands

		/// <summary>
		/// Gets the commands
		/// </summary>
		public ICommandService Commands
		{
			get { return _mainCommands; }
		}

		private IMvxCommand _closeCommand;
		/// <summary>
		/// Gets the CloseCommand.
		/// </summary>
		public IMvxCommand CloseCommand
		{
			get
			{
				// Lazily created once and then reused, so RaiseCanExecuteChanged reaches the
				// instance the view is bound to; every command property below follows this
				// pattern.
				return _closeCommand
					   ?? (_closeCommand = new MvxCommand(CloseExecute, CloseCanExecute));
			}
		}

		private void CloseExecute()
		{
			// Unlike Open, Import and New, this does not ask about unsaved changes before
			// resetting.
			_stateService.ResetWorkbook();
		}

		private bool CloseCanExecute()
		{
			return WorkbookIsLoaded();
		}

		private IMvxCommand _saveAsCommand;
		/// <summary>
		/// Gets the SaveAsCommand.
		/// </summary>
		public IMvxCommand SaveAsCommand
		{
			get
			{
				return _saveAsCommand
					   ?? (_saveAsCommand = new MvxCommand(SaveAsExecute, SaveAsCanExecute));
			}
		}

		private void SaveAsExecute()
		{
			SaveAsFile();
		}

		private bool SaveAsCanExecute()
		{
			return WorkbookIsLoaded();
		}

		
		private IMvxCommand _saveCommand;
		/// <summary>
		/// Gets the SaveCommand.
		/// </summary>
		public IMvxCommand SaveCommand
		{
			get
			{
				return _saveCommand
					   ?? (_saveCommand = new MvxCommand(SaveExecute, SaveCanExecute));
			}
		}

		private bool SaveCanExecute()
		{
			// Enabled by the state service's CanSave flag, not by WorkbookIsLoaded as Close and
			// Save As are.
			return _stateService.CanSave;
		}

		private void SaveExecute()
		{
			// A workbook marked new goes through SaveAsFile so the user picks a path before
			// anything is written.
			if (!_stateService.IsNewWorkbook)
			{
				SaveFile();
			}
			else
			{
				SaveAsFile();
			}
		}

		private IMvxCommand _openCommand;
		/// <summary>
		/// Gets the OpenCommand.
		/// </summary>
		public IMvxCommand OpenCommand
		{
			get
			{
				return _openCommand
					   ?? (_openCommand = new MvxCommand(OpenExecute, OpenCanExecute));
			}
		}

		private void OpenExecute()
		{
			// The user is asked only when there are unsaved changes; the default button is No, and
			// declining aborts the open.
			if (_stateService.IsDirty)
			{
				if (!MessageBoxService.ShowYesNoQuestionBox(EmbeddedStrings.GetString(44627), EmbeddedStrings.GetString(44726), MessageBoxResult.No))
				{
					return;
				}
			}

			var result = _fileDialogService.ShowOpenDialog(EmbeddedStrings.GetString(44825));
			// A null result means the dialog gave no answer and false means it was cancelled; only
			// true goes on to load.
			if (result == null) return;

			if (result.Value)
			{
				try
				{
					// A fresh loader is built for each open from the three services; any failure
					// is only traced, and the current workbook is left as the loader left it.
					var workbookLoader = new WorkbookLoader(_fileSystemService, _workbookService, _stateService);
					workbookLoader.LoadWorkbook(_fileDialogService.FileName);
				}
				catch (Exception e)
				{
					// Here we are not able to notify the user
					Mvx.Trace(MvxTraceLevel.Error, e.Message + EmbeddedStrings.GetString(44914) + e.StackTrace);
                }
			}
		}

		private bool OpenCanExecute()
		{
			return true;
		}

		private IMvxCommand _importCommand;
		/// <summary>
		/// Gets the ImportCommand.
		/// </summary>
		public IMvxCommand ImportCommand
		{
			get
			{
				return _importCommand
					   ?? (_importCommand = new MvxCommand(ImportExecute, ImportCanExecute));
			}
		}

		private bool ImportCanExecute()
		{
			return true;
		}

		private void ImportExecute()
		{
			if (_stateService.IsDirty)
			{
				if (!MessageBoxService.ShowYesNoQuestionBox(EmbeddedStrings.GetString(44627), EmbeddedStrings.GetString(44726), MessageBoxResult.No))
				{
					return;
				}
			}
			var result = _fileDialogService.ShowOpenDialog(EmbeddedStrings.GetString(44919));
			if (result == null) return;
			if (result.Value)
			{
				try
				{
					// The chosen path is resolved to a full path, and the import returns silently
					// if the file is missing or has the wrong extension.
					string sopFilePath = _fileSystemService.GetFullPath(_fileDialogService.FileName);
					if (!_fileSystemService.FileExists(sopFilePath)) return;
					// check file extension

					if (_fileSystemService.GetFileExtension(sopFilePath) != EmbeddedStrings.GetString(44946)) return;
                    // The SOP archive is extracted into a temporary folder, which is created first
                    // if needed.
                    var tempPath = _fileSystemService.GetTemporaryFolder();
					_fileSystemService.EnsureFolderExists(tempPath);
					string extractedemImagesPath;
					var converter = Mvx.Resolve<ISopToGarmetroConverter>();
					SopSetup sopSetup = converter.OpenSop(sopFilePath, tempPath, out extractedemImagesPath);
					// Replaces the current workbook with one built from the converted setup.
					_stateService.CurrentWorkbook = _workbookService.CreateNew(sopSetup);
					// Clears the dirty flag so the just-imported workbook does not count as
					// unsaved; the null check guards a converter that returns no setup.
					if (sopSetup != null) sopSetup.IsDirty = false;
					// Keeps the source folder and base name but changes the extension, so a later
					// Save writes beside the imported file rather than over it.
					_stateService.CurrentFilePath = _fileSystemService.ChangeExtension(sopFilePath, EmbeddedStrings.GetString(987));
				}
				catch (Exception e)
				{
					// Here we are not able to notify the user
					Mvx.Trace(MvxTraceLevel.Error, e.Message + EmbeddedStrings.GetString(44914) + e.StackTrace);
				}
			}
		}
		private IMvxCommand _createNewCommand;
		/// <summary>
		/// Gets the CreateNewCommand.
		/// </summary>
		public IMvxCommand CreateNewCommand
		{
			get
			{
				return _createNewCommand
					   ?? (_createNewCommand = new MvxCommand(CreateNewExecute, CreateNewCanExecute));
			}
		}

		private void CreateNewExecute()
		{
			if (_stateService.IsDirty)
			{
				if (!MessageBoxService.ShowYesNoQuestionBox(EmbeddedStrings.GetString(44955), EmbeddedStrings.GetString(45052), MessageBoxResult.No))
				{
					return;
				}
            }
			// The new setup gets a localized default title, and the file path is set to that bare
			// title, which SaveAsFile later suggests as the file name.
			var newSop = new SopSetup();
			newSop.SopSettings.Title = LocalizationService.GetString(EmbeddedStrings.GetString(45149));
			_stateService.CurrentWorkbook = _workbookService.CreateNew(newSop);
			_stateService.CurrentFilePath = newSop.Title;
		}

		private bool CreateNewCanExecute()
		{
			return true;
		}
		
		/// <summary>
		/// Allows to change te license on the fly
		/// </summary>
		private IMvxCommand _changeLicenseCommand;
		/// <summary>
		/// Gets the ChangeLicenseCommand.
		/// </summary>
		public IMvxCommand ChangeLicenseCommand
		{
			get
			{
				return _changeLicenseCommand
					   ?? (_changeLicenseCommand = new MvxCommand(ChangeLicenseExecute));
			}
		}

		private void ChangeLicenseExecute()
		{

			// Opens the same license dialog as Start, but the stored license is not validated
			// again afterwards.
			_dialogService.ShowDialog(new ImportLicenseDialogViewModel(true, _licensingService, _fileDialogService, _fileSystemService));
		}

		private IMvxCommand _saveAsNewWorkbookCommand;
		/// <summary>
		/// Gets the SaveAsNewWorkbookCommand.
		/// </summary>
		public IMvxCommand SaveAsNewWorkbookCommand
		{
			get
			{
				return _saveAsNewWorkbookCommand
					   ?? (_saveAsNewWorkbookCommand = new MvxCommand(SaveAsNewWorkbookExecute, SaveAsNewWorkbookCanExecute));
			}
		}

		private bool SaveAsNewWorkbookCanExecute()
		{
			// Only offered for a loaded workbook that is not marked new.
			return WorkbookIsLoaded() && !_stateService.IsNewWorkbook;
		}

		private void SaveAsNewWorkbookExecute()
		{
			// The condition is checked again because Execute can be called without the view having
			// checked CanExecute.
			if (!SaveAsNewWorkbookCanExecute()) return;
			var result = MessageBoxService.ShowYesNoQuestionBox(EmbeddedStrings.GetString(45218),
				EmbeddedStrings.GetString(45307), MessageBoxResult.No);

			if (!result) return;

			_stateService.CurrentWorkbook.Model.SopSettings.SopId = Guid.NewGuid();
			_stateService.CurrentWorkbook.Model.SopSettings.SopVersion = new Version(0, 0, 0, 0).ToString();
			_stateService.CurrentWorkbook.Model.SopSettings.CreationDate = DateTime.Now;

			SaveAsFile();

		}


		private void SaveAsFile()
		{
			// Fills the dialog with the current path, which for a new workbook is just its title.
			_fileDialogService.FileName = _stateService.CurrentFilePath;
			bool? dialogResult = _fileDialogService.ShowSaveDialog(EmbeddedStrings.GetString(44825));
			// A null or false result both mean no save happens and the current path is left
			// unchanged.
			if (dialogResult.HasValue && dialogResult.Value)
			{
				_stateService.CurrentFilePath = _fileDialogService.FileName;
				SaveFile();
			}
		}

		private void SaveFile()
		{
			try
			{
				// Order matters: resources, then the workbook file, then the SopExportedMessage,
				// so listeners hear only about a completed save. Only FileNotFoundException is
				// caught here; any other exception reaches the caller, for example ConfirmClose.
				ExportResources();
				SaveWorkbookTo(_stateService.CurrentFilePath);
				MessengerService.Publish(new SopExportedMessage(this));
			}
			catch (FileNotFoundException e) // For the case the user has saved it in another folder
			{
				Mvx.Trace(MvxTraceLevel.Error, e.Message + EmbeddedStrings.GetString(44914) + e.StackTrace);
			}

		}
		
		/// <summary>
		/// Saves the working instance of the workbook under the given file path
		/// </summary>
		/// <param name="filePath">File path under witch the workbook has to be saved</param>
		public void SaveWorkbookTo(string filePath)
		{
			var workbookAccess = _stateService.CurrentWorkbook;
			_workbookService.Save(workbookAccess, filePath);
			// The dirty flag is cleared only after Save returns, so a failed save leaves the
			// workbook marked unsaved.
			workbookAccess.Model.IsDirty = false;

		}

		private void ExportResources()
		{

		}

		
		/// <summary>
		/// Check that the workbook has been preloaded
		/// </summary>
		private bool WorkbookIsLoaded()
		{
			// Every Can-Execute check that needs a workbook uses this null test on the state
			// service.
			return _stateService.CurrentWorkbook != null;
		}
		
		#endregion

		#region Data Binding

		/// <summary>
		/// Created without a CanExecute, so the command is always enabled.
		/// </summary>
		private IMvxCommand _okCommand;
		/// <summary>
		/// Gets the OkCommand.
		/// </summary>
		public IMvxCommand OkCommand
		{
			get
			{
				return _okCommand
					   ?? (_okCommand = new MvxCommand(OkExecute));
			}
		}

		private void OkExecute()
		{
			
		}

		/// <summary>
		/// Main View Enabled
		/// </summary>
		public bool IsMainViewEnabled
		{
			get
			{
				return _isMainViewEnabled;
			}
			set
			{
				// The equality check stops redundant PropertyChanged events when the same value is
				// assigned again.
				if (_isMainViewEnabled != value)
				{
					_isMainViewEnabled = value;
					RaisePropertyChanged("IsMainViewEnabled");
				}
			}
		}

		/// <summary>
		/// Welcome View Visible
		/// </summary>
		public bool IsWelcomeViewVisible
		{
			get
			{
				return _isWelcomeViewVisible;
			}
			set
			{
				if (_isWelcomeViewVisible != value)
				{
					_isWelcomeViewVisible = value;
					RaisePropertyChanged("IsWelcomeViewVisible");
				}
			}
		}

		/// <summary>
		/// Unlock Application View Visible
		/// </summary>
		public bool IsUnlockApplicationViewVisible
		{
			get
			{
				return _isUnlockApplicationViewVisible;
			}
			set
			{
				if (_isUnlockApplicationViewVisible != value)
				{
					_isUnlockApplicationViewVisible = value;
					RaisePropertyChanged("IsUnlockApplicationViewVisible");
				}
			}
		}

		/// <summary>
		/// Priority Category List View Visible
		/// </summary>
		public bool IsPriorityCategoryListViewVisible
		{
			get
			{
				return _isPriorityCategoryListViewVisible;
			}
			set
			{
				if (_isPriorityCategoryListViewVisible != value)
				{
					_isPriorityCategoryListViewVisible = value;
					RaisePropertyChanged("IsPriorityCategoryListViewVisible");
				}
			}
		}
		
		//
		// Summary:
		//     Gets or sets the IsTextFocused
		public bool IsTextFocused
		{
			// Plain property with no change notification, so views see only values read at binding
			// time.
			get { return _isTextFocused; }
			set { _isTextFocused = value; }
		}

		//
		// Summary:
		//     Gets or sets the LicenceText
		public string LicenceText
		{
			// Like IsTextFocused, this raises no PropertyChanged.
			get { return _licenceText; }
			set { _licenceText = value; }
		}

		/// <summary>
		/// Returning true cancels closing and returning false lets it go ahead. With unsaved
		/// changes the user chooses: Cancel keeps the window open, No discards the changes, and Yes
		/// saves first and keeps the window open when nothing was saved.
		/// </summary>
		public bool ConfirmClose()
		{
			// ShutDownMessage is published only on the path with no unsaved changes; the dirty
			// branches return without publishing it.
			if (_stateService.IsDirty)
			{
				// The message and caption keys come from embedded strings and are resolved through
				// the injected localization service.
				var messageText = _localizationService.GetString(EmbeddedStrings.GetString(45651));
				var messageCaption = _localizationService.GetString(EmbeddedStrings.GetString(45754));

				var dialog = new YesNoCancelDialogViewModel(messageText, messageCaption);

				_dialogService.ShowDialog(dialog);

				switch (dialog.Result)
				{
					case MessageBoxResult.Cancel:
						return true;
					case MessageBoxResult.No:
						return false;
					// Catches Yes and any result other than Cancel or No. Example: the user
					// answers Yes on a new workbook and then cancels the Save As dialog; IsDirty
					// stays true, so true is returned and the window stays open.
					default:
						SaveExecute();
						return _stateService.IsDirty;
				}
			}
			// Reached only when nothing is unsaved; listeners are told to shut down, and false
			// lets the close proceed.
			_messenger.Publish(new ShutDownMessage(this));
			return false;
		}
		#endregion
	}
	#endregion
}

/*
 * Exposes a fixed set of workbook commands as swappable wrappers, so views bind once and the inner
 * commands can be assigned or cleared later. Setting a property puts the given command inside its
 * wrapper instead of replacing the wrapper. Undo and redo are the exception: they are passed in
 * once at construction and cannot be swapped. RemoveCommand clears whichever wrapper currently
 * holds a given inner command.
 */
using System.Collections.Generic;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Designer.Core.Services.Commands;

namespace App2
{
	/// <summary>
	/// Abstract, so a concrete subclass supplies the undo and redo commands through this
	/// constructor.
	/// </summary>
	public abstract class WorkbookCommands : ICommandService
	{
		/// <summary>
		/// Lists all eighteen swappable slots, so RemoveCommand can search them. Undo and redo are
		/// not in the list.
		/// </summary>
		private readonly IList<SwappableCommand> _commands;

		protected WorkbookCommands(IUndoCommand undoCommand, IRedoCommand redoCommand)
		{
			UndoCommand = undoCommand;
			RedoCommand = redoCommand;

			// Field initializers run before the constructor body, so every wrapper below already
			// exists when this list captures it.
			_commands = new List<SwappableCommand>
			{
				_newFormCommand,
				_newVobCommand,
				_newAssetCommand,
				_deleteCommand,
				_openCommand,
				_closeCommand,
				_saveAsCommand,
				_saveAsNewWorkbookCommand,
				_saveCommand,
				_configureCommand,
				_newCommand,
				_importCommand,
				_editCommand,
				_translateCommand,
				_changeLicenseCommand,
				_collapseToFirstCommand,
				_collapseToSecondCommand,
				_expandAllCommand
			};
		}

		/// <summary>
		/// Each property below follows the same pattern. The getter always returns the same
		/// non-null wrapper. The setter only replaces the wrapper's inner command, and assigning
		/// null empties the slot.
		/// </summary>
		private readonly SwappableCommand _newFormCommand = new SwappableCommand();

		public IMvxCommand NewFormCommand
		{
			get { return _newFormCommand; }
			set { _newFormCommand.InnerCommand = value; }
		}

		private readonly SwappableCommand _newAssetCommand = new SwappableCommand();

		public IMvxCommand NewAssetCommand
		{
			get { return _newAssetCommand; }
			set { _newAssetCommand.InnerCommand = value; }
		}

		private readonly SwappableCommand _newVobCommand = new SwappableCommand();

		public IMvxCommand NewVobCommand
		{
			get { return _newVobCommand; }
			set { _newVobCommand.InnerCommand = value; }
		}

		private readonly SwappableCommand _deleteCommand = new SwappableCommand();

		public IMvxCommand DeleteCommand
		{
			get { return _deleteCommand; }
			set { _deleteCommand.InnerCommand = value; }
		}

		private readonly SwappableCommand _openCommand = new SwappableCommand();

		public IMvxCommand OpenCommand
		{
			get { return _openCommand; }
			set { _openCommand.InnerCommand = value; }
		}

		private readonly SwappableCommand _closeCommand = new SwappableCommand();

		public IMvxCommand CloseCommand
		{
			get { return _closeCommand; }
			set { _closeCommand.InnerCommand = value; }
		}

		private readonly SwappableCommand _saveAsCommand = new SwappableCommand();

		public IMvxCommand SaveAsCommand
		{
			get { return _saveAsCommand; }
			set { _saveAsCommand.InnerCommand = value; }
		}

		private readonly SwappableCommand _saveAsNewWorkbookCommand = new SwappableCommand();

		public IMvxCommand SaveAsNewWorkbookCommand
		{
			get { return _saveAsNewWorkbookCommand; }
			set { _saveAsNewWorkbookCommand.InnerCommand = value; }
		}

		private readonly SwappableCommand _saveCommand = new SwappableCommand();

		public IMvxCommand SaveCommand
		{
			get { return _saveCommand; }
			set { _saveCommand.InnerCommand = value; }
		}

		private readonly SwappableCommand _configureCommand = new SwappableCommand();

		public IMvxCommand ConfigureCommand
		{
			get { return _configureCommand; }
			set { _configureCommand.InnerCommand = value; }
		}

		private readonly SwappableCommand _newCommand = new SwappableCommand();

		public IMvxCommand NewCommand
		{
			get { return _newCommand; }
			set { _newCommand.InnerCommand = value; }
		}

		private readonly SwappableCommand _importCommand = new SwappableCommand();

		public IMvxCommand ImportCommand
		{
			get { return _importCommand; }
			set { _importCommand.InnerCommand = value; }
		}

		/// <summary>
		/// Undo and redo are stored as given rather than wrapped, so assigning them is private and
		/// RemoveCommand never clears them.
		/// </summary>
		public IMvxCommand UndoCommand { get; private set; }

		public IMvxCommand RedoCommand { get; private set; }

		private readonly SwappableCommand _editCommand = new SwappableCommand();

		public IMvxCommand EditCommand
		{
			get { return _editCommand; }
			set { _editCommand.InnerCommand = value; }
		}

		private readonly SwappableCommand _translateCommand = new SwappableCommand();

		public IMvxCommand TranslateCommand
		{
			get { return _translateCommand; }
			set { _translateCommand.InnerCommand = value; }
		}

		private readonly SwappableCommand _changeLicenseCommand = new SwappableCommand();

		public IMvxCommand ChangeLicenseCommand
		{
			get { return _changeLicenseCommand; }
			set { _changeLicenseCommand.InnerCommand = value; }
		}

		private readonly SwappableCommand _collapseToFirstCommand = new SwappableCommand();

		public IMvxCommand CollapseToFirstCommand
		{
			get { return _collapseToFirstCommand; }
			set { _collapseToFirstCommand.InnerCommand = value; }
		}

		private readonly SwappableCommand _collapseToSecondCommand = new SwappableCommand();

		public IMvxCommand CollapseToSecondCommand
		{
			get { return _collapseToSecondCommand; }
			set { _collapseToSecondCommand.InnerCommand = value; }
		}

		private readonly SwappableCommand _expandAllCommand = new SwappableCommand();

		public IMvxCommand ExpandAllCommand
		{
			get { return _expandAllCommand; }
			set { _expandAllCommand.InnerCommand = value; }
		}

		/// <summary>
		/// A null command counts as not executable. An empty wrapper also reports false through its
		/// own CanExecute.
		/// </summary>
		public bool CanExecuteCommand(IMvxCommand command)
		{
			return command != null && command.CanExecute(null);
		}

		/// <summary>
		/// Walks the slots in list order and empties only the first one whose inner command is this
		/// exact object, returning true. It returns false if no slot holds it. Passing null matches
		/// the first empty slot, which is set to null again and raises CanExecuteChanged.
		/// </summary>
		public bool RemoveCommand(IMvxCommand command)
		{
			foreach (SwappableCommand c in _commands)
			{
				// The casts make this a plain reference comparison between the wrapped command and
				// the argument.
				if ((object)c.InnerCommand == (object)command)
				{
					c.InnerCommand = null;
					return true;
				}
			}

			return false;
		}
	}
}

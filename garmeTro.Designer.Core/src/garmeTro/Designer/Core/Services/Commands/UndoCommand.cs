/*
 * Undo command that follows whichever undo/redo scope is current. On each ScopeChangedMessage it
 * moves its CanUndoChanged subscription from the old scope's service to the new one, stores the
 * new scope and raises CanExecuteChanged. CanExecute reports the current service's CanUndo, or
 * false when there is no scope or service. Execute calls Undo only when CanExecute passes.
 */
using System;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Interfaces;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.Messages;

namespace garmeTro.Designer.Core.Services.Commands
{
	public class UndoCommand : IUndoCommand
	{
		/// <summary>
		/// Kept in a field because MvvmCross removes a subscription once its token is garbage
		/// collected.
		/// </summary>
		private readonly MvxSubscriptionToken _scopeChangedMessageToken;
		private IUndoRedoScope _currentUndoRedoScope;
		private EventHandler _canExecuteChanged;

		public UndoCommand(IMvxMessenger messenger)
		{
			_scopeChangedMessageToken = messenger.Subscribe<ScopeChangedMessage>(OnScopeChangedMessage);
		}

		private void OnScopeChangedMessage(ScopeChangedMessage message)
		{
			var oldScope = message.OldScope as IUndoRedoScope;

			if (oldScope != null)
				if (oldScope.UndoRedoService != null)
					oldScope.UndoRedoService.CanUndoChanged -= OnUndoRedoServiceCanUndoChanged;

			var newScope = message.NewScope as IUndoRedoScope;
			if (newScope != null)
				if (newScope.UndoRedoService != null)
					newScope.UndoRedoService.CanUndoChanged += OnUndoRedoServiceCanUndoChanged;

			// The new scope is stored even when it is null or lacks a service; CanExecute then
			// returns false.
			_currentUndoRedoScope = newScope;

			RaiseCanExecuteChanged();
		}

		private void OnUndoRedoServiceCanUndoChanged(object sender, EventArgs e)
		{
			RaiseCanExecuteChanged();
		}

		public bool CanExecute()
		{
			return CanExecute(null);
		}

		public void Execute()
		{
			Execute(null);
		}

		public event EventHandler CanExecuteChanged
		{
			add { _canExecuteChanged += value; }
			remove { _canExecuteChanged -= value; }
		}

		public void RaiseCanExecuteChanged()
		{
			if (_canExecuteChanged != null)
				_canExecuteChanged(this, EventArgs.Empty);
		}

		public bool CanExecute(object parameter)
		{
			if (_currentUndoRedoScope != null)
				if (_currentUndoRedoScope.UndoRedoService != null)
					return _currentUndoRedoScope.UndoRedoService.CanUndo();

			return false;
		}

		public void Execute(object parameter)
		{
			// Besides checking CanUndo, this guard ensures the scope and its service are non-null
			// before the next line uses them.
			if (!CanExecute(parameter))
				return;

			_currentUndoRedoScope.UndoRedoService.Undo();
		}
	}
}

/*
 * Presents one fixed IMvxCommand object whose real behaviour comes from a replaceable inner
 * ICommand. Bindings can keep this one object while the command behind it changes. Calls and
 * CanExecuteChanged notifications pass through to the inner command. While no inner command is
 * set, CanExecute returns false and Execute does nothing.
 */
using System;
using System.Windows.Input;
using Cirrious.MvvmCross.ViewModels;

namespace App2
{
	public class SwappableCommand : IMvxCommand
	{
		private ICommand _command;
		private EventHandler _canExecuteChanged;

		public ICommand InnerCommand
		{
			get { return _command; }
			set
			{
				// Unhooking the old command first stops it from raising this wrapper's event after
				// it has been swapped out.
				if (_command != null)
					_command.CanExecuteChanged -= OnCommandCanExecuteChanged;

				_command = value;

				if (_command != null)
					_command.CanExecuteChanged += OnCommandCanExecuteChanged;

				RaiseCanExecuteChanged();
			}
		}

		public bool CanExecute()
		{
			if (_command != null)
				return _command.CanExecute(null);

			return false;
		}

		public void Execute()
		{
			if (_command != null)
				_command.Execute(null);
		}

		public void RaiseCanExecuteChanged()
		{
			if (_canExecuteChanged != null)
				_canExecuteChanged(this, EventArgs.Empty);
		}

		public bool CanExecute(object parameter)
		{
			return _command != null && _command.CanExecute(parameter);
		}

		public event EventHandler CanExecuteChanged
		{
			add { _canExecuteChanged += value; }
			remove { _canExecuteChanged -= value; }
		}

		public void Execute(object parameter)
		{
			if (_command != null)
				_command.Execute(parameter);
		}

		private void OnCommandCanExecuteChanged(object sender, EventArgs e)
		{
			RaiseCanExecuteChanged();
		}
	}
}

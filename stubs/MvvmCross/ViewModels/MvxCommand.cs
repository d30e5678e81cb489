// Stand-in for MvvmCross 3's commands (Cirrious.MvvmCross.ViewModels): ICommand with a
// RaiseCanExecuteChanged that tells bound controls to ask CanExecute again.
using System;
using System.Windows.Input;

namespace Cirrious.MvvmCross.ViewModels
{
    public interface IMvxCommand : ICommand
    {
        void RaiseCanExecuteChanged();
        void Execute();
        bool CanExecute();
    }

    public class MvxCommand : IMvxCommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) { return CanExecute(); }

        public bool CanExecute() { return _canExecute == null || _canExecute(); }

        public void Execute(object parameter) { Execute(); }

        public void Execute()
        {
            if (CanExecute())
                _execute();
        }

        public void RaiseCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    public class MvxCommand<T> : IMvxCommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) { return _canExecute == null || _canExecute((T)parameter); }

        public bool CanExecute() { return CanExecute(default(T)); }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute((T)parameter);
        }

        public void Execute() { Execute(default(T)); }

        public void RaiseCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}

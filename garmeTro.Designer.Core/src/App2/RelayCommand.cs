namespace App2
{
    using System;

    /// <summary>
    /// The relay command.
    /// </summary>
    [System.Diagnostics.DebuggerDisplayAttribute("Name:{Name}")]
    public class RelayCommand : IUndoableCommand
    {
        /// <summary>
        /// The _can execute delegate.
        /// </summary>
        private readonly Predicate<object> _canExecuteDelegate;

        /// <summary>
        /// The _execute delegate.
        /// </summary>
        private readonly Action<object> _executeDelegate;

        /// <summary>
        /// The _undo delegate.
        /// </summary>
        private readonly Action<object> _undoDelegate;

        /// <summary>
        /// The invocation parameter.
        /// </summary>
        private object _invocationParameter;

        #region Fields

        private string _name;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="executeDelegate">
        /// The execute delegate.
        /// </param>
        /// <param name="undoDelegate">
        /// The undo delegate.
        /// </param>
        /// <param name="canExecuteDelegate">
        /// The can execute delegate.
        /// </param>
        public RelayCommand(
            string name, Action<object> executeDelegate, Action<object> undoDelegate = null, Predicate<object> canExecuteDelegate = null)
        {
            this.Name = name;
            this._executeDelegate = executeDelegate;
            this._canExecuteDelegate = canExecuteDelegate;
            this._undoDelegate = undoDelegate;
        }

        #endregion

        #region Events

        /// <summary>
        /// The execute state changed.
        /// </summary>
        public event EventHandler ExecuteStateChanged;

        #endregion

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            get
            {
                return this._name;
            }

            set
            {
                this._name = value;
            }
        }

        #region Public Methods and Operators

        /// <summary>
        /// The undo.
        /// </summary>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        public virtual void Undo(object parameter = null)
        {
            // Without an undo delegate, Undo does nothing, so every command can be undone without
            // a check.
            if (this._undoDelegate != null)
            {
                this._undoDelegate(parameter);
            }
        }

        /// <summary>
        /// The refresh.
        /// </summary>
        public virtual void Refresh()
        {
            // Replays the last successful execution with its parameter; before any execution that
            // parameter is null. The CanExecute check is applied again.
            this.Execute(this._invocationParameter);
        }

        /// <summary>
        /// The execute.
        /// </summary>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        public virtual void Execute(object parameter = null)
        {
            // A command that is disabled returns silently, so callers get no signal that nothing
            // ran.
            if (!this.CanExecute(parameter))
            {
                return;
            }

            if (this._executeDelegate != null)
            {
                this._executeDelegate(parameter);
                // The parameter is kept only after the delegate returns; if the delegate throws,
                // Refresh keeps the earlier parameter.
                this._invocationParameter = parameter;
            }
        }

        /// <summary>
        /// The can execute.
        /// </summary>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public virtual bool CanExecute(object parameter = null)
        {
            // With no predicate the command is always enabled.
            if (this._canExecuteDelegate != null)
            {
                return this._canExecuteDelegate(parameter);
            }

            return true;
        }

        #endregion
    }
}

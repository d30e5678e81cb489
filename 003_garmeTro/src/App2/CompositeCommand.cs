using System;
using System.Collections.Generic;
using System.Linq;

namespace App2
{
    /// <summary>
    /// Groups child commands so they execute, refresh and undo as one unit, each run wrapped in a
    /// tracker activity when a tracker is given.
    /// </summary>
    public class CompositeCommand : RelayCommand
    {
        readonly List<IUndoableCommand> _elements = new List<IUndoableCommand>();

        private bool _isDepthFirstSaveStrategy = true;
        private ActivityTracker _log;

        public CompositeCommand(string viewId, Action<object> onBeforeSaveAction = null, Action<object> onAfterSaveAction = null, Predicate<object> canActivateFunction = null, bool isDefaultDepthLastOperationsStrategy = true, ActivityTracker log = null)
            : base(viewId, onBeforeSaveAction, onAfterSaveAction, canActivateFunction)
        {
            // When true, Undo walks children last to first, reversing the order Execute used;
            // otherwise it undoes them in insertion order.
            _isDepthFirstSaveStrategy = isDefaultDepthLastOperationsStrategy;
            _log = log;
        }

        public IEnumerable<IUndoableCommand> ChildCommands
        {
            get { return _elements; }
        }


        public override void Refresh()
        {
            if (_log != null)
            {
                _log.BeginActivity();
            }
            foreach (IUndoableCommand element in _elements)
            {
                element.Refresh();
            }
            if (_log != null)
            {
                _log.EndActivity();
            }
        }

        public override void Execute(object parameter = null)
        {
            if (_log != null)
            {
                _log.BeginActivity();
            }
            // Children run only if every child can execute, but the base action below runs either
            // way.
            if (CanExecute(parameter))
            {
                foreach (IUndoableCommand element in _elements)
                {
                    element.Execute(parameter);
                }
            }
            // The base command always receives null here, not the caller's parameter.
            base.Execute(null);
            if (_log != null)
            {
                _log.EndActivity();
            }
        }

        public override void Undo(object closingDialogResult = null)
        {
            if (_log != null)
            {
                _log.BeginActivity();
            }
            if (_isDepthFirstSaveStrategy)
            {
                // Reverse order, so with children A, B, C the undo sequence is C, B, A.
                for (int index = _elements.Count - 1; index >= 0; index--)
                {
                    _elements[index].Undo(closingDialogResult);
                }
            }
            else
            {
                foreach (IUndoableCommand element in _elements)
                {
                    element.Undo(closingDialogResult);
                }
            }
            // The base undo runs after all children have been undone.
            base.Undo(closingDialogResult);
            if (_log != null)
            {
                _log.EndActivity();
            }
        }


        public override bool CanExecute(object closingDialogResult = null)
        {
            // All returns true for an empty list, so a composite with no children always reports
            // it can execute.
            return _elements.All(d => d.CanExecute(closingDialogResult));
        }


        /// <summary>
        /// Null is ignored; the same command may be added more than once and will then run once per
        /// entry.
        /// </summary>
        public CompositeCommand AddCommand(IUndoableCommand element)
        {
            if (element != null)
            {
                _elements.Add(element);
            }


            return this;
        }

        public CompositeCommand InsertCommand(int index, IUndoableCommand elementsForRemoveFunction)
        {
            if (elementsForRemoveFunction != null)
            {
                _elements.Insert(index, elementsForRemoveFunction);
            }

            return this;
        }

        public CompositeCommand RemoveCommand(IUndoableCommand element)
        {
            if (element != null)
            {
                // List.Remove drops only the first matching entry.
                _elements.Remove(element);
            }
            return this;
        }

        public CompositeCommand ClearCommands()
        {
            _elements.Clear();
            return this;
        }
    }
}

/*
 * Groups undoable commands so they run, undo and refresh as one unit, on top of the delegates held
 * by the RelayCommand base. Children are kept in insertion order in a list that AddCommand,
 * InsertCommand, RemoveCommand and ClearCommands edit fluently. Execute runs the children in order
 * and then the base step. Undo walks the children backwards by default and then runs the base
 * step. When an ActivityTracker is given, Refresh, Execute and Undo are each wrapped in a
 * BeginActivity/EndActivity pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace App2
{
    public class CompositeCommand : RelayCommand
    {
        readonly List<IUndoableCommand> _elements = new List<IUndoableCommand>();

        /// <summary>
        /// Reverse order lets later children, which may build on the effects of earlier ones, be
        /// rolled back first: children A, B and C undo as C, B, A.
        /// </summary>
        private bool _undoInReverseOrder = true;
        private ActivityTracker _activityTracker;

        public CompositeCommand(string name, Action<object> executeDelegate = null, Action<object> undoDelegate = null, Predicate<object> canExecuteDelegate = null, bool undoInReverseOrder = true, ActivityTracker activityTracker = null)
            : base(name, executeDelegate, undoDelegate, canExecuteDelegate)
        {
            _undoInReverseOrder = undoInReverseOrder;
            _activityTracker = activityTracker;
        }

        public IEnumerable<IUndoableCommand> ChildCommands
        {
            get { return _elements; }
        }


        public override void Refresh()
        {
            if (_activityTracker != null)
            {
                _activityTracker.BeginActivity();
            }
            foreach (IUndoableCommand element in _elements)
            {
                element.Refresh();
            }
            if (_activityTracker != null)
            {
                _activityTracker.EndActivity();
            }
        }

        public override void Execute(object parameter = null)
        {
            if (_activityTracker != null)
            {
                _activityTracker.BeginActivity();
            }
            // Children run only when every one of them reports CanExecute, but the base step below
            // runs either way.
            if (CanExecute(parameter))
            {
                foreach (IUndoableCommand element in _elements)
                {
                    element.Execute(parameter);
                }
            }
            // The base step gets null rather than the caller's parameter, while Undo passes its
            // parameter through.
            base.Execute(null);
            if (_activityTracker != null)
            {
                _activityTracker.EndActivity();
            }
        }

        public override void Undo(object parameter = null)
        {
            if (_activityTracker != null)
            {
                _activityTracker.BeginActivity();
            }
            if (_undoInReverseOrder)
            {
                for (int index = _elements.Count - 1; index >= 0; index--)
                {
                    _elements[index].Undo(parameter);
                }
            }
            else
            {
                foreach (IUndoableCommand element in _elements)
                {
                    element.Undo(parameter);
                }
            }
            base.Undo(parameter);
            if (_activityTracker != null)
            {
                _activityTracker.EndActivity();
            }
        }


        public override bool CanExecute(object parameter = null)
        {
            // All returns true for an empty list, so a composite with no children counts as
            // executable.
            return _elements.All(d => d.CanExecute(parameter));
        }


        public CompositeCommand AddCommand(IUndoableCommand element)
        {
            // Null children are dropped silently, so the list never holds null and the loops need
            // no null check.
            if (element != null)
            {
                _elements.Add(element);
            }


            return this;
        }

        public CompositeCommand InsertCommand(int index, IUndoableCommand element)
        {
            if (element != null)
            {
                // List.Insert throws ArgumentOutOfRangeException when index is below zero or above
                // the count; an index equal to the count appends.
                _elements.Insert(index, element);
            }

            return this;
        }

        public CompositeCommand RemoveCommand(IUndoableCommand element)
        {
            if (element != null)
            {
                // Only the first occurrence is removed when the same command was added twice.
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

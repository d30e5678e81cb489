/*
 * Implements a table node that can hold repeated copies of itself. Repeat creates a fresh
 * TableBase row, runs the InitializeNewRow hook, attaches its handlers, marks it non-repeatable
 * and appends it to RepeatedHeadlines. That collection is walked beside the regular children for
 * descendant search, answer checks, reference updates and handler attachment, and Reset empties
 * it. A row reports IsRepeated when its parent is a repeatable TableBase that holds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace garmeTro.Core.Entities.Sop.Nodes
{
    [XmlTypeAttribute(Namespace = "http://www.inspection-vendor.example/checklists", AnonymousType = false)]
    public class TableBase : LocalizedNode
    {
        private bool _isRepeatable;
        private string _repeatableHint;
        /// <summary>
        /// Built without an owner, so rows added here are given a null parent until
        /// UpdateReferences sets each one's parent to this table.
        /// </summary>
        private NodeCollection _repeatedHeadlines = new NodeCollection();

        public TableBase()
        {
        }

        public TableBase(NodeCollection coll)
            : base(coll)
        {
        }

        public NodeCollection RepeatedHeadlines
        {
            get { return _repeatedHeadlines; }
        }

        public bool IsRepeatable
        {
            get { return _isRepeatable; }
            set
            {
                if (_isRepeatable != value)
                {
                    _isRepeatable = value;
                    RaisePropertyChanged("IsRepeatable");
                }
            }
        }

        public string RepeatableHint
        {
            get { return _repeatableHint; }
            set
            {
                if (_repeatableHint != value)
                {
                    _repeatableHint = value;
                    RaisePropertyChanged("RepeatableHint");
                }
            }
        }

        public bool IsRepeated
        {
            get
            {
                var parent = GetParent();
                if (parent == null)
                {
                    return false; // root node cannot be repeated
                }

                if (!(parent is TableBase))
                {
                    return false;
                }

                var parentBase = (TableBase)parent;

                if (parentBase.IsRepeatable)
                {
                    return parentBase.RepeatedHeadlines.Contains(this);
                }

                return false;
            }
        }

        public TableBase Repeat()
        {
            var origHeadlines = _repeatedHeadlines;
            _repeatedHeadlines = new NodeCollection();

            TableBase result;
            try
            {
                result = new TableBase();
            }
            finally
            {
                _repeatedHeadlines = origHeadlines;
            }

            // Headline overrides this hook to reset the new row.
            InitializeNewRow(result);

            result.AttachHandlers();

            // Because a copy is non-repeatable, its own repeated rows are ignored by its
            // IsAnswered check.
            result.IsRepeatable = false;

            RepeatedHeadlines.Add(result);

            return result;
        }

        public override IEnumerable<Node> GetDescendants(Func<Node, bool> matchFunc, Func<Node, bool> recursiveFunc)
        {
            foreach (var descendant in base.GetDescendants(matchFunc, recursiveFunc))
            {
                yield return descendant;
            }

            // Repeated rows are yielded after the regular descendants and are searched by the base
            // helper.
            foreach (var repeatedHeadline in GetDescendants(RepeatedHeadlines, matchFunc, recursiveFunc))
            {
                yield return repeatedHeadline;
            }
        }

        public override bool IsAnswered()
        {
            if (IsRepeatable)
            {
                // Repeated rows count only while the table is repeatable; otherwise, or if none is
                // answered, the base check decides.
                if (RepeatedHeadlines.Any(_ => _.IsAnswered()))
                {
                    return true;
                }
            }
            return base.IsAnswered();
        }

        public override void UpdateReferences()
        {
            base.UpdateReferences();
            foreach (var child in RepeatedHeadlines)
            {
                // Parent links are restored here because the owner-less collection left them null.
                child.SetParent(this);
                child.UpdateReferences();
            }
        }

        public override void AttachHandlers()
        {
            base.AttachHandlers();
            AttachEntityCollectionHandlers(_repeatedHeadlines);
        }

        public override void Reset()
        {
            base.Reset();
            // Clearing detaches every repeated row through NodeCollection.ClearItems.
            RepeatedHeadlines.Clear();
        }

        protected virtual void InitializeNewRow(TableBase row)
        {
        }
    }
}

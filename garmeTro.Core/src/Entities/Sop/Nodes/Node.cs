/*
 * Base of a tree of nodes, each with an Id, name, print option, parent link and child collection.
 * Parent links are set when children are assigned and refreshed recursively by UpdateReferences,
 * which AttachHandlers calls after hooking the child collection. Answer changes bubble upward:
 * each parent subscribes to its children's AnswerChanged and re-raises it with the original
 * sender. Descendant queries are lazy pre-order walks, and clearing the dirty flag on a node
 * clears it on every descendant. Localized text is resolved through the nearest suitable
 * LocalizedNode on the path from the root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using garmeTro.Core.Utility;
using garmeTro.Core.Entities.Sop.Nodes.PrintOptions;

namespace garmeTro.Core.Entities.Sop.Nodes
{
	public abstract class Node : EntityBase
	{
		private string _description;
		private string _name;
		private PrintOptionEnumerable _printOption = PrintOptionEnumerable.Answered;
		private Node _parent;
		private NodeCollection _children = new NodeCollection();
		private EventHandler _answerChanged;

		/// <summary>
		/// A fresh Guid per instance, so two new nodes never share an Id unless one is assigned.
		/// </summary>
		private Guid _id = Guid.NewGuid();
		private Guid _sourceId;

		protected Node()
		{
			// Makes the default empty child collection point back to this node, as the Children
			// setter does for a replaced one.
			this._children.SetParent(this);
		}

		protected Node(NodeCollection children)
		{
			this._children = children;
			this._children.SetParent(this);
		}

		public event EventHandler AnswerChanged
		{
			add
			{
				// Lock-free subscribe: combine against a snapshot and retry if another thread
				// swapped the delegate in between, so no handler is lost.
				EventHandler current = this._answerChanged;
				EventHandler previous;
				do
				{
					previous = current;
					var combined = (EventHandler)Delegate.Combine(previous, value);
					current = Interlocked.CompareExchange(ref this._answerChanged, combined, previous);
				}
				while (!ReferenceEquals(current, previous));
			}

			remove
			{
				EventHandler current = this._answerChanged;
				EventHandler previous;
				do
				{
					previous = current;
					var reduced = (EventHandler)Delegate.Remove(previous, value);
					current = Interlocked.CompareExchange(ref this._answerChanged, reduced, previous);
				}
				while (!ReferenceEquals(current, previous));
			}
		}

		public Guid Id
		{
			get { return this._id; }
			set
			{
				if (this._id == value)
				{
					return;
				}
				// The old Id is kept so subclasses can react to the change after the notification.
				var oldId = this._id;
				this._id = value;
				this.RaisePropertyChanged(() => this.Id);
				OnIdChanged(oldId, this._id);
			}
		}

		protected virtual void OnIdChanged(Guid oldId, Guid id)
		{
		}

		public NodeCollection Children
		{
			get { return this._children; }
			set
			{
				if (this._children == value)
				{
					return;
				}
				this._children = value;
				// New children get this node as parent, but only at the collection level;
				// per-child links are refreshed by UpdateReferences.
				this._children.SetParent(this);
				this.RaisePropertyChanged(() => this.Children);
			}
		}

		public virtual string Description
		{
			get { return this._description; }
			set
			{
				if (this._description == value)
				{
					return;
				}
				this._description = value;
				this.RaisePropertyChanged(() => this.Description);
			}
		}

		public string Name
		{
			get { return this._name; }
			set
			{
				if (this._name == value)
				{
					return;
				}

				// Remove German Umlaute
				var cleanValue = StringUtil.ReplaceGermanNonAsciiChars(StringUtil.RemoveSpecialCharacters(value));
				// The raw value was compared first; after cleaning it may equal the current name,
				// e.g. when only stripped characters differed, and then nothing is raised.
				if (this._name == cleanValue)
				{
					return;
				}

				this._name = cleanValue;
				this.RaisePropertyChanged(() => this.Name);
			}
		}

		public PrintOptionEnumerable PrintOption
		{
			get { return this._printOption; }
			set
			{
				if (this._printOption == value)
				{
					return;
				}
				this._printOption = value;
				this.RaisePropertyChanged(() => this.PrintOption);
			}
		}

		public Guid SourceId
		{
			get { return this._sourceId; }
			set { this._sourceId = value; }
		}

		/// <summary>
		/// Walks the whole subtree, resetting every child's parent link, e.g. after the tree was
		/// loaded or rebuilt.
		/// </summary>
		public virtual void UpdateReferences()
		{
			foreach (Node node in this.Children)
			{
				node.SetParent(this);
				node.UpdateReferences();
			}
		}

		public override void AttachHandlers()
		{
			base.AttachHandlers();
			this.AttachEntityCollectionHandlers(this._children);
			// Runs after the collection handlers are attached, so parent links are correct once
			// the node starts reacting to child events.
			this.UpdateReferences();
		}

		public IEnumerable<Node> GetDescendants()
		{
			return this.GetDescendants(nodeFunc => true, nodeFunc => true);
		}

		public virtual IEnumerable<Node> GetDescendants(Func<Node, bool> matchFunc, Func<Node, bool> recursiveFunc)
		{
			return this.GetDescendants(this.Children, matchFunc, recursiveFunc);
		}

		/// <summary>
		/// Matches by Id across all descendants, not only direct children, and not by reference.
		/// </summary>
		public bool HasChild(Node node)
		{
			return this.GetDescendants().Any(d => d.Id == node.Id);
		}

		public Node GetParent()
		{
			return this._parent;
		}

		public void SetParent(Node node)
		{
			this._parent = node;
		}

		public List<Node> GetPath()
		{
			var path = new List<Node>();
			this.GetPath(path);
			return path;
		}

		/// <summary>
		/// Follows parent links upward; a node with no parent is its own root.
		/// </summary>
		public Node GetRoot()
		{
			if (this.GetParent() != null)
			{
				return this.GetParent().GetRoot();
			}

			return this;
		}

		public bool HasChild(Guid guid)
		{
			return this.GetDescendants().Any(d => d.Id == guid);
		}

		/// <summary>
		/// True if any child reports answered; a node with no children gives false unless a
		/// subclass overrides this.
		/// </summary>
		public virtual bool IsAnswered()
		{
			return Children.Any(n => n.IsAnswered());
		}

		public override void Reset()
		{
			base.Reset();
			foreach (var child in this.Children)
			{
				child.Reset();
			}
		}

		/// <summary>
		/// Match and recursion are independent: a node that fails matchFunc still has its children
		/// searched if recursiveFunc allows, and the walk runs only as the result is enumerated.
		/// </summary>
		protected IEnumerable<Node> GetDescendants(IEnumerable<Node> collection, Func<Node, bool> matchFunc,
			Func<Node, bool> recursiveFunc)
		{
			foreach (var node in collection)
			{
				if (matchFunc(node))
				{
					yield return node;
				}

				if (!recursiveFunc(node))
				{
					continue;
				}
				foreach (var childNode in node.GetDescendants(matchFunc, recursiveFunc))
				{
					yield return childNode;
				}
			}
		}

		protected override void OnDirtyChanged()
		{
			base.OnDirtyChanged();
			// Only clearing is propagated; setting a node dirty leaves its descendants as they
			// are.
			if (IsDirty)
			{
				return;
			}

			foreach (var child in this.GetDescendants())
			{
				child.IsDirty = false;
			}
		}

		protected void OnAnswerChanged(Node node)
		{
			if (this._answerChanged != null)
			{
				// The node whose answer changed is passed as sender, with null event arguments.
				this._answerChanged(node, null);
			}
		}

		protected override void AttachChildHandlers(HierarchicalNotifiable child)
		{
			base.AttachChildHandlers(child);
			var node = child as Node;
			if (node == null)
			{
				return;
			}
			// Removing before adding keeps a child from being subscribed twice if handlers are
			// attached again.
			node.AnswerChanged -= ChildAnswerChanged;
			node.AnswerChanged += ChildAnswerChanged;
		}

		protected virtual void ChildAnswerChanged(object sender, EventArgs e)
		{
			// Forwards the original sender, so listeners on the root see which node changed rather
			// than the intermediate parent.
			this.OnAnswerChanged((Node) sender);
		}

		private void GetPath(IList<Node> path)
		{
			// Inserting at the front while walking up yields root first and this node last, e.g.
			// [root, section, this].
			path.Insert(0, this);
			if (this.GetParent() != null)
			{
				this.GetParent().GetPath(path);
			}
		}

		/// <summary>
		/// A leaf gives 0 and a node whose deepest child is a leaf gives 1, so the result is the
		/// longest downward edge count.
		/// </summary>
		public int GetDepth()
		{
			if (this.Children.Count == 0)
			{
				return 0;
			}
			var result = 0;
			foreach (Node node in Children)
			{
				int depth = node.GetDepth();
				if (depth > result)
				{
					result = depth;
				}
			}
			return result + 1;
		}

		public LocalizedNode GetLocalizationRoot()
		{
			if (this is LocalizedNode)
			{
				return this as LocalizedNode;
			}
			// The path is root first, so FirstOrDefault picks the LocalizedNode closest to the
			// root, skipping CompositeForm items.
			var path = GetPath();
			return
				path.Where(
					item =>
						(item is LocalizedNode && !(item is CompositeForm)))
					.FirstOrDefault() as LocalizedNode;
		}

		public string GetLocalizedString(string propertyName)
		{
			var localizationRoot = GetLocalizationRoot();
			if (localizationRoot != null)
			{
				return localizationRoot.GetLocalizedString(this, propertyName);
			}
			// Falls back to the untranslated Description when it is asked for, else to the Title.
			return propertyName == "Description" ? Description : Title;
		}
	}
}

/*
 * Builds nodes of type T, attaches their handlers and gives each a new Guid id, behind a title
 * that notifies on change.
 */
using System;
using Cirrious.MvvmCross.ViewModels;

namespace garmeTro.Core.Entities.Sop.Nodes.Factories
{
	public class NodeFactory<T> : MvxNotifyPropertyChanged , INodeFactory<T>, INodeFactory where T : Node
	{
		public NodeFactory (string title)
		{
			_title = title;
		}

		private string _title;

		public string Title
		{
			get { return _title; }
			set { if(_title != value) {_title = value; RaisePropertyChanged (()=>Title);}}
		}

		public T CreateInstance()
		{
			// T has no new() constraint, so a T without a public parameterless constructor fails
			// only at run time.
			var node = Activator.CreateInstance<T> ();

			node.AttachHandlers ();

			node.Id = Guid.NewGuid ();
			return node;
		}

		Node INodeFactory.CreateInstance()
		{
			return CreateInstance ();
		}
	}
}

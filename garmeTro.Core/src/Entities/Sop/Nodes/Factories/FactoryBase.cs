/*
 * Non-generic factory base that holds a title, notifies only on a real change, and leaves node
 * creation to subclasses.
 */
using Cirrious.MvvmCross.ViewModels;

namespace garmeTro.Core.Entities.Sop.Nodes.Factories
{
	public abstract class FactoryBase : MvxNotifyPropertyChanged , INodeFactory
	{
		private string _title;

		public string Title
		{
			get { return _title; }
			set { if(_title != value) {_title = value; RaisePropertyChanged (()=>Title);}}
		}

		public abstract Node CreateInstance ();

		protected FactoryBase (string title)
		{
			_title = title;
		}
	}
}

/*
 * Exposes the single object selected in the current selection scope as Selection, for a property
 * editor docked on the right. It listens for ScopeChangedMessage through the messenger. On each
 * scope change it detaches from the old scope's selection collection and attaches to the new one.
 * Selection holds an object only while exactly one item is selected; an empty or multiple
 * selection gives null.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using App2;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Interfaces;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.Messages;
using garmeTro.Designer.Core.ViewModels.Core;


namespace garmeTro.Designer.Core.ViewModels
{
	/// <summary>
	/// Provides abilities to edit properties.
	/// </summary>
	public class PropertyEditorViewModel : LocalizedViewModel, IDockableViewModel, ICloseable
	{
		private readonly IMvxMessenger messenger;
		private object selection;
		/// <summary>
		/// MvvmCross messenger subscriptions are weak by default, so the token is kept to keep the
		/// subscription alive for this view model's lifetime.
		/// </summary>
		private MvxSubscriptionToken scopeChangedEventToken;

		public PropertyEditorViewModel(IMvxMessenger messenger, IStateService stateService)
		{
			this.messenger = messenger;
			this.scopeChangedEventToken = messenger.Subscribe<ScopeChangedMessage>(OnScopeChanged);
			// The editor is shown after the explorer became the scope, so it starts with the
			// current scope.
			OnScopeChanged(new ScopeChangedMessage(this, null, stateService.Scope));
		}

		private void OnScopeChanged(ScopeChangedMessage message)
		{
			// The as casts turn scopes that are not ISelectionScope into null, so a non-selection
			// scope clears Selection.
			ISelectionScope newScope = message.NewScope as ISelectionScope;
			ISelectionScope oldScope = message.OldScope as ISelectionScope;

			if (oldScope != null)
			{
				INotifyCollectionChanged oldObservable = oldScope.Selection as INotifyCollectionChanged;
				if (oldObservable != null)
				{
					oldObservable.CollectionChanged -= OnSelectionChanged;
				}
			}
			
			if (newScope != null)
			{
				// Only an ObservableCollection<object> is attached, because OnSelectionChanged
				// casts its sender to that type. With any other selection type, Selection keeps
				// its previous value.
				ObservableCollection<object> newObservable = newScope.Selection as ObservableCollection<object>;
				if (newObservable != null)
				{
					newObservable.CollectionChanged += OnSelectionChanged;
					// Only exactly one selected item is edited, as in OnSelectionChanged.
					Selection = newObservable.Count == 1 ? newObservable[0] : null;
				}
			} 
			else Selection = null;
		}

		/// <summary>
		/// Example: 0 items gives null, 1 item gives that item, 3 items give null.
		/// </summary>
		private void OnSelectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			var observable = (ObservableCollection<object>) sender;
			if (observable.Count == 0) Selection = null;
			else if (observable.Count == 1) Selection = observable[0];
			else Selection = null; // Multiple selection is not supported //
		}

		public void Init() { }

		public object Selection
		{
			get
			{
				return this.selection;
			}
			set
			{
				// Reference comparison avoids raising PropertyChanged when the same object is set
				// again.
				if (this.selection == value) { return; }
				this.selection = value;
				this.RaisePropertyChanged(() => Selection);
			}
		}

		#region Implementation of IDockableViewModel

		public bool CanFloat { get { return false; } }

		public void Close()
		{
		    // Passes this view model to the inherited Close overload.
		    Close(this);
		}

	    public bool CanClose { get { return false; } }

		public bool CanPin { get { return true; } }

		public DockPosition PreferredDock { get { return DockPosition.Right; } }

		public void OnActivated()
		{

		}

		public void OnDeactivated()
		{

		}

		#endregion
	}
}

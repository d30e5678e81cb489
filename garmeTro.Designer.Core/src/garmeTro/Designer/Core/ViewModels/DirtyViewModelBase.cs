/*
 * Base view model that keeps an unsaved-changes flag and offers virtual hooks for attaching and
 * detaching handlers and for committing or rejecting changes. By default the constructor attaches
 * handlers through InitializeComponent, and the finalizer detaches them. Helpers sync a view model
 * collection to a model collection through caller-supplied replace, add and remove actions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Cirrious.MvvmCross.ViewModels;

namespace garmeTro.Designer.Core.ViewModels
{
	public class DirtyViewModelBase : MvxViewModel
	{
		bool _IsDirty;

		public DirtyViewModelBase()
		{
			InitializeComponent();
		}

		~DirtyViewModelBase()
		{
			DetachHandlers();
		}

		#region Presents

		public bool IsDirty
		{
			get { return _IsDirty; }
			protected set
			{
				// PropertyChanged is raised only when the value actually changes.
				if (_IsDirty == value)
					return;
				_IsDirty = value;
				RaisePropertyChanged(() => IsDirty);
			}
		}

		#endregion

		#region Methods

		public virtual void AttachHandlers()
		{
		}

		public virtual void DetachHandlers()
		{
		}

		public virtual void CommitChanges()
		{
		}

		public virtual void RejectChanges()
		{
		}

		protected virtual void Update()
		{
		}

		/// <summary>
		/// Has the event-handler shape, so it can be subscribed directly; every such event leads to
		/// Update.
		/// </summary>
		protected virtual void RaisePropertyChanged(object sender, EventArgs e)
		{
			Update();
		}

		/// <summary>
		/// Replaces the model of each view model whose model's Guid matches, then runs the
		/// add/remove pass below.
		/// </summary>
		protected void UpdateVmCollection<TViewModel, TModel>(
			ObservableCollection<TViewModel> viewModelCollection,
			ObservableCollection<TModel> modelCollection,
			Func<TModel, Guid> modelIdProperty, Func<TViewModel, TModel> viewModelProperty,
			Action<TViewModel, TModel> replaceAction,
			Action<TModel> addAction, Action<TViewModel> removeAction)
			where TViewModel : class where TModel : class
		{
			foreach (var model in modelCollection)
			{
				var modelId = modelIdProperty(model);
				// The first view model with a matching Guid wins; a model with no match is skipped
				// here.
				var viewModel = viewModelCollection.Where(vm => modelIdProperty(viewModelProperty(vm)) == modelId).FirstOrDefault();
				if (viewModel != null)
				{
					replaceAction(viewModel, model);
				}
			}

			UpdateVmCollection(viewModelCollection, modelCollection, viewModelProperty, addAction, removeAction);
		}

		protected void UpdateVmCollection<TViewModel, TModel>(
			ObservableCollection<TViewModel> viewModelCollection,
			IEnumerable<TModel> modelCollection, Func<TViewModel, TModel> viewModelProperty,
			Action<TModel> addAction, Action<TViewModel> removeAction)
			where TViewModel : class where TModel : class
		{
			// ToList takes a snapshot, so removeAction may change the collection while this loop
			// runs.
			foreach (var vm in viewModelCollection.ToList().Where(vm => !modelCollection.Contains(viewModelProperty(vm))))
			{
				removeAction(vm);
			}

			foreach (var m in modelCollection.Where(m => !viewModelCollection.Any(vm => viewModelProperty(vm) == m)))
			{
				addAction(m);
			}
		}

		#endregion

		#region Overrides Methods

		protected virtual void InitializeComponent()
		{
			AttachHandlers();
		}

		#endregion
	}
}

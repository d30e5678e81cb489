/*
 * Backs the editing of a question node's field type, reading and writing through
 * Parent.Observation and describing the FieldType property for a property editor. Setting Current
 * builds one undoable composite command: cleanup by the outgoing view model, a swap of the node's
 * field type, a swap of the parent's field type view model, and init by the incoming view model.
 * The command runs through the undo/redo service of the parent's state tracker. Subclasses
 * override the virtual hooks to limit children, deletion and copying, or to add setup.
 */
using System;
using System.Collections.Generic;
using App2;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.Services.FieldTypes;
using garmeTro.Designer.Core.ViewModels;
using garmeTro.Designer.Core.ViewModels.Forms.FieldTypes;
using garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels;
using garmeTro.Designer.Core.ViewModels.MindMap;
using garmeTro.Platform.Core;

namespace garmeTro.Designer.Core.ViewModels.Forms.FieldTypes
{
	public class FieldTypeViewModel : MvxViewModel, IBringIntoView,IFieldTypeViewModel, IPropertyDescriptionSource
	{
		private readonly INodeStateTracker context;
		private readonly IFieldTypeViewModelRegistry fieldTypeRegistry;
		private readonly PropertyChangeRelay observationWatcher;
		private readonly PropertyChangeRelay fieldTypeWatcher;

		public FieldTypeViewModel(IQuestionNodeViewModel viewModel, IFieldTypeViewModelRegistry registry)
		{
			Parent = viewModel;
			context = viewModel;
			fieldTypeRegistry = registry;
			observationWatcher = new PropertyChangeRelay(this, Parent.Observation);
			// This relay is bound to the FieldType instance that is present when this view model
			// is constructed.
			fieldTypeWatcher = new PropertyChangeRelay(this, Parent.Observation.FieldType);
		}

		public IQuestionNodeViewModel Parent { get; private set; }


		public FieldTypeBase Current
		{
			get { return Node.FieldType; }
			set
			{			
			  // Setting the same type returns early, so no change command is built or executed for
			  // it.
			  if(Equals(Node.FieldType,value))
					return;

				var changeCommand = new CompositeCommand(Strings.FieldTypeChangedText, null, null, null, true, null);

				changeCommand.AddCommand(CreateCleanupCommand());

				// The old type is captured before the command runs, so the undo lambda can restore
				// it.
				var oldType = Node.FieldType;

				changeCommand.AddCommand(new RelayCommand(Strings.FieldTypeChangedText,(o) => Node.FieldType = value,o => Node.FieldType = oldType, null));

				// The new view model is created when the command is built, not when it runs, so
				// redo after an undo reuses the same instance.
				var newFieldType = fieldTypeRegistry.CreateViewModel(value,Parent);
				var currentFieldType = this;

				changeCommand.AddCommand(new RelayCommand(Strings.FieldTypeChangedText,
					x =>
					{
						Parent.FieldType = newFieldType;

					}, x =>
					{
						Parent.FieldType = currentFieldType;
					}, null));

				// Cleanup is added first and init last, so cleanup belongs to the outgoing view
				// model and init to the incoming one.
				changeCommand.AddCommand(newFieldType.CreateInitCommand());

				UndoRedoService.ExecuteCommand(changeCommand, null);
			}
		}

		public string Title
		{
			get { return Node.Title; }
			set { Node.Title = value; }
		}

		public Observation Node { get { return Parent.Observation; } }

		/// <summary>
		/// The default init does nothing and is given no undo action. Subclasses override it to set
		/// up a freshly chosen field type.
		/// </summary>
		public virtual IUndoableCommand CreateInitCommand()
		{
			return new RelayCommand(Strings.Common_DefaultInitCommandTitle, o => { }, null, null);
		}

		public event EventHandler PropertyDescriptionsChanged;

		public virtual bool CanAdd(MindMapNodeViewModelBase droppedNode, bool copy, int index)
		{
			return true;
		}

		public virtual bool CanDelete(INodeViewModel node, IMindmapOperationContext context)
		{
			return true;
		}

		public virtual bool CanCopy(INodeViewModel viewModel, IMindmapOperationContext context)
		{
			return true;
		}

	    public virtual bool CanAddChildren()
	    {
	        return true;
	    }

		protected virtual IUndoableCommand CreateCleanupCommand()
		{
			return new RelayCommand(Strings.Common_DefaultInitCommandTitle, o => { }, null, null);
		}
		public virtual IEnumerable<PropertyDescription> GetPropertyDescriptions()
		{
			// Yields a single entry that shows FieldType under the common group, edited with the
			// data template named by the key. Overrides can yield more entries.
			yield return new PropertyDescription(typeof (FieldTypeViewModel))
			{
				PropertyName = "FieldType",
				PropertyPath = "FieldType",
				Description = Strings.FieldTypeViewModel_PropertyDescriptions_FieldType_Description,
				DisplayName = Strings.FieldTypeViewModel_PropertyDescriptions_FieldType_DisplayName,
				GroupName = Strings.PropertyGroup_Common_Header,
				IsExpanded = false,
				IsReadonly = false,
				OrderIndex = 11,
				PropertyType = typeof(FieldTypeBase),
				DataTemplateKey=Strings.FieldTypeViewModel_PropertyDescriptions_DataTemplateKey

			};
		}
		public virtual Type[] GetValidChildTypes(Type[] types)
		{
			return types;
		}

		public virtual void OnCreated()
		{
			//do nothing
		}

		/// <summary>
		/// This delegates to the node's current field type, so its value follows any swap made
		/// through Current.
		/// </summary>
		public bool AllowsQuestionsAsChildren
		{
			get { return Current.AllowsQuestionsAsChildren; }
		}

		protected IUndoRedoService UndoRedoService { get { return context.UndoRedoService; } }

	}
	/// <summary>
	/// The cast in TypedFieldType throws if the node's field type is not a TFieldType.
	/// </summary>
	public class FieldTypeViewModel<TFieldType> : FieldTypeViewModel where TFieldType : FieldTypeBase
	{
		public FieldTypeViewModel(IQuestionNodeViewModel viewModel, IFieldTypeViewModelRegistry registry)
			: base(viewModel, registry)
		{
		}
		/// <summary>
		/// Typed entry point that routes through Current, so typed assignments get the
		/// same undo handling.
		/// </summary>
		public TFieldType TypedFieldType { get { return (TFieldType)Current; } set { Current = value; } }

	}

}

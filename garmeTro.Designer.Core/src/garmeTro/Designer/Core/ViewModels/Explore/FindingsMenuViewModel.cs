/*
 * Builds the context menu for one Vob node in the explorer. It offers three commands: edit, delete
 * and translate. Each command is created on first access and cached in its field, so the menu and
 * any bindings share one instance. Delete asks a yes/no question and removes the node from the
 * current workbook only on yes. Edit navigates by node id. Translate only shows an info box.
 */
using System.Collections.Generic;
using System.Text;
using App2;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Interfaces;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.Platform;
using garmeTro.Designer.Core.ViewModels.Designer.Forms;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.ViewModels;

namespace garmeTro.Designer.Core.ViewModels.Explore
{
	public class FindingsMenuViewModel : FormMenuViewModelBase, IVobMenuViewModel, IContextMenuItemsProvider
	{
		private readonly IStateService stateService;
		private readonly IMessageBoxService messageBoxService;
		private IMvxCommand deleteCommand;
		private IMvxCommand editCommand;
		private IMvxCommand translateCommand;

		public FindingsMenuViewModel(Vob node, string imageUrl, EquipmentTypes equipmentTypes, IStateService stateService, IMessageBoxService messageBoxService, IUndoRedoService undoRedoService)
			: base(node, imageUrl, equipmentTypes, undoRedoService)
		{
			this.stateService = stateService;
			this.messageBoxService = messageBoxService;
		}

		#region Node

		/// <summary>
		/// Hides the base Node with a Vob-typed view; the explicit cast throws if the base node is
		/// not a Vob.
		/// </summary>
		public new Vob Node { get { return (Vob)base.Node; } }

		#endregion

		public IMvxCommand DeleteCommand
		{
			get 
			{
				// The ?? assignment creates the command once and returns the stored one on every
				// later read.
				return deleteCommand ?? (deleteCommand = new MvxCommand(() =>
				{
					// MessageBoxResult.No is passed as the box's default result.
					bool doRemove = messageBoxService.ShowYesNoQuestionBox(
                            EmbeddedStrings.GetString(44340),
						    EmbeddedStrings.GetString(44431),
						    MessageBoxResult.No);

					// The node is removed only when the user answers yes; otherwise the workbook
					// is untouched.
					if (doRemove)
						stateService.CurrentWorkbook.RemoveVob(Node);
				}));
			}
		}

		

		public IMvxCommand EditCommand
		{
			get 
			{
				return editCommand ?? (editCommand = new MvxCommand(() =>
				{
					// Navigation passes only the node id, not the node, so the catalogue's document
					// view model must look the node up again.
					ShowViewModel<Designer.Observations.VobDocumentViewModel>(new EntityIdRequest<System.Guid>(Node.Id));
				}));
			}
		}

		public IMvxCommand TranslateCommand
		{
			get
			{
				// The can-execute delegate always returns true, so this command never reports
				// itself as unavailable.
				return translateCommand ?? (translateCommand = new MvxCommand(
                    // Execution
					() =>
					{
						messageBoxService.ShowInfoBox(EmbeddedStrings.GetString(4107),
						                              EmbeddedStrings.GetString(4206));
					},
                    // Can execute
                    () => { return true; }));
			}
		}

		#region Implementation of IContextMenuItemsProvider

		public IEnumerable<ContextMenuItem> GetContextMenuItems()
		{
			// The yield order sets the menu order: edit, delete, translate. Each enumeration
			// builds new items around the same cached commands.
			yield return new ContextMenuItem(EmbeddedStrings.GetString(49900), EmbeddedStrings.GetString(49909), EditCommand, false);
			yield return new ContextMenuItem(EmbeddedStrings.GetString(49942), EmbeddedStrings.GetString(49955), DeleteCommand, false);
            yield return new ContextMenuItem(EmbeddedStrings.GetString(49316), EmbeddedStrings.GetString(49335), TranslateCommand, false);
		}

		#endregion
	}
}

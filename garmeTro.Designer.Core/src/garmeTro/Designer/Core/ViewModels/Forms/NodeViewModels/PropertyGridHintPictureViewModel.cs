/*
 * Exposes the hint picture of an observation detail to the property grid and offers commands to
 * set or remove it. The picture is read and written directly on the ObservationDetail passed in,
 * which is also handed to the dialog that the set command opens. Setting is possible only while no
 * picture exists, and removing only while one does. Because the dialog edits the detail without
 * going through this class, change notifications are raised by hand after it closes. Services are
 * resolved lazily from the ServiceLocator unless a setter supplies them first.
 */
namespace garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using App2;

    using Cirrious.MvvmCross.ViewModels;

    using garmeTro.Core.Entities.Sop.Entities;
    using garmeTro.Core.Entities.Sop.Nodes;
    using garmeTro.Designer.Core.Interfaces;
    using garmeTro.Designer.Core.ViewModels.Designer.Properties;
    using garmeTro.Designer.Core.ViewModels.MindMap;
    using garmeTro.Core;

    public class PropertyGridHintPictureViewModel : MvxViewModel, IPropertyDescriptionSource
    {
        private ILocalizationService localizationService;

        private IDialogService dialogService;
        private IMessageBoxService messageBoxService;
        private IMvxCommand removePictureCommand;
        private IMvxCommand setPictureCommand;
        /// <summary>
        /// This is the backing object for HintPicture; this class keeps no copy of the picture
        /// itself.
        /// </summary>
        private ObservationDetail observationDetail;

        #region Constructors and Destructors

        public PropertyGridHintPictureViewModel(
            ObservationDetail observationDetail)
        {
            this.observationDetail = observationDetail;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Resolved from the ServiceLocator on first read and then cached; assigning a value before
        /// that read replaces the lookup.
        /// </summary>
        public IDialogService DialogService
        {
            get
            {
                return dialogService ?? (dialogService = ServiceLocator.Instance.GetService<IDialogService>());
            }
            set
            {
                dialogService = value;
            }
        }


        public HintPicture HintPicture
        {
            get
            {
                return observationDetail.HintPicture;
            }
            set
            {
                // The comparison is by reference, so the notification fires only when a different
                // object or null is assigned.
                if (observationDetail.HintPicture != value)
                {
                    observationDetail.HintPicture = value;

                    RaisePropertyChanged(() => HintPicture);
                }
            }
        }

        /// <summary>
        /// Built once and cached; it can run only while HintPicture is null.
        /// </summary>
        public IMvxCommand SetPictureCommand
        {
            get
            {
                return setPictureCommand
                       ?? (setPictureCommand =
                           new MvxCommand(delegate
                               {
                                   var dialog = new HintPictureViewModel(this.observationDetail);
                                   // The dialog writes the picture straight to the answer, so the
                                   // picture and both commands are refreshed once it closes.
                                   dialog.Close += delegate
                                       {
                                           RaisePropertyChanged(() => HintPicture);
                                           // Both commands depend on HintPicture, so their enabled
                                           // state is rechecked after the dialog may have changed
                                           // it.
                                           SetPictureCommand.RaiseCanExecuteChanged();
                                           RemovePictureCommand.RaiseCanExecuteChanged();
                                       };
                                   // The Close handler is attached before the dialog is shown, so
                                   // the refresh runs whenever the dialog closes.
                                   DialogService.ShowDialog(dialog);
                               },
                               delegate { return this.HintPicture == null; }));
            }
        }

        public IMvxCommand RemovePictureCommand
        {
            get
            {
                return this.removePictureCommand
                       ?? (this.removePictureCommand =
                           new MvxCommand(
                               delegate
                                   {
                                       // If the user declines the confirmation, the picture stays
                                       // untouched.
                                       if (!GetConfirmationMessageResult("QuestionRemoveTitle", "QuestionRemoveText"))
                                       {
                                           return;
                                       }
                                       // Assigning through the property raises the change
                                       // notification.
                                       this.HintPicture = null;
                                   },
                               delegate
                                   {
                                       return this.HintPicture != null;
                                   }));
            }
        }

        /// <summary>
        /// Uses the same lazy lookup as DialogService, but the service is requested under the name
        /// "portable".
        /// </summary>
        public ILocalizationService LocalizationService
        {
            get
            {
                return localizationService ?? (localizationService = ServiceLocator.Instance.GetService<ILocalizationService>("portable"));
            }
            set
            {
                localizationService = value;
            }
        }

        public IMessageBoxService MessageBoxService
        {
            get
            {
                return messageBoxService ?? (messageBoxService = ServiceLocator.Instance.GetService<IMessageBoxService>());
            }
            set
            {
                messageBoxService = value;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Both arguments are resource keys that are translated before display; the yes/no box is
        /// shown with No as its default, and its bool result is returned unchanged.
        /// </summary>
        protected bool GetConfirmationMessageResult(string captionResource, string textResource)
        {
            var text = LocalizationService.GetString(textResource);
            var caption = LocalizationService.GetString(captionResource);

            return MessageBoxService.ShowYesNoQuestionBox(text, caption, MessageBoxResult.No);
        }
        #endregion

        #region  IPropertyDescriptionSource implementation
        public event EventHandler PropertyDescriptionsChanged;

        public IEnumerable<PropertyDescription> GetPropertyDescriptions()
        {
            // Yields a single editable entry for HintPicture in Group2Name at order index 14.
            yield return new PropertyDescription(typeof (AnswerNodeViewModel))
            {
                PropertyName = "HintPicture",
                PropertyPath = "HintPicture",
                Description = "HintPictureDescription",
                DisplayName = "HintPictureDisplayName",
                GroupName = "Group2Name",
                IsExpanded = false,
                IsReadonly = false,
                OrderIndex = 14,
                PropertyType = typeof (HintPicture)
            };
        }


        #endregion
    }
}

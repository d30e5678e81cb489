/*
 * Base view model that provides the messenger, localization and message box services. Each service
 * is resolved from ServiceLocator.Instance on first read and cached in its field. A value assigned
 * through the setter beforehand is used instead. RegisterMessages is an empty virtual hook for
 * subclasses.
 */
using System.Text;
using App2;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Interfaces;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.ViewModels.Core;

namespace garmeTro.Designer.Core.ViewModels
{
    public class ViewModelBase : DirtyViewModelBase
    {
        private IMvxMessenger messengerService;
        public IMvxMessenger MessengerService
        {
            // If the locator returns null, the field stays null and the lookup is repeated on the
            // next read.
            get { return messengerService = messengerService ?? ServiceLocator.Instance.GetService<IMvxMessenger>(); }
            set { messengerService = value; }
        }

        private ILocalizationService localizationService;
        public ILocalizationService LocalizationService
        {
            // Unlike the other two services, localization is resolved by a key string as well as
            // by type.
            get { return localizationService = localizationService ?? ServiceLocator.Instance.GetService<ILocalizationService>(EmbeddedStrings.GetString(4850)); }
            set { localizationService = value; }
        }

        private IMessageBoxService messageBoxService;
        public IMessageBoxService MessageBoxService
        {
            get { return messageBoxService = messageBoxService ?? ServiceLocator.Instance.GetService<IMessageBoxService>(); }
            set { messageBoxService = value; }
        }

        /// <summary>
        /// Empty by default and not called within this class.
        /// </summary>
        protected virtual void RegisterMessages() { }
    }
}

using System;
using System.Globalization;
using System.Resources;
using Cirrious.CrossCore;
using Cirrious.CrossCore.IoC;
using Cirrious.MvvmCross.Localization;

namespace App2
{
    using garmeTro.Designer.Core.Interfaces;

    /// <summary>
    /// 	Class responsible for helping to access resource files.
    /// </summary>
    public class LocalizationService : ILocalizationService
    {

        private IMvxTextProvider _provider;

        public LocalizationService(IMvxTextProvider textProvider)
        {
            _provider = textProvider;
        }
       
        #region ILocalizationService Members

        private IMvxTextProvider TextProvider
        {
            get
            {
                return _provider;
            }
        }
     
        /// <summary>
        /// Gets the string value for a given key.
        /// </summary>
        /// <param name = "resourceKey">Resource Key</param>
        public string GetString(string resourceKey)
        {
            // Null or empty keys yield null rather than a bracketed placeholder.
            if (String.IsNullOrEmpty(resourceKey))
            {
                return null;
            }

            // Looks the key up in the "Localization" namespace, "General" type of the MvvmCross
            // text provider.
            string resourceValue = TextProvider.GetText("Localization", "General", resourceKey);

            if (!String.IsNullOrEmpty(resourceValue))
            {
                return resourceValue;
            }

            //if the text was not provided then we get just the text after the last .
            //this can be the case when searching  for Model.Property when no translation is present.
            //we are interested in just Property


            int index = resourceKey.LastIndexOf('.');
            if (index != -1)
            {
                // The pre-increment skips the dot itself, so "Model.Property" becomes "Property".
                resourceKey = resourceKey.Substring(++index);
            }

            // Missing translations show as the bracketed key, e.g. "[Property]", which makes them
            // visible in the UI.
            return string.Format("[{0}]", resourceKey);
        }
        /// <summary>
        /// Gets/sets the culture info.
        /// </summary>
        public CultureInfo CurrentUICulture
        {
            get
            {
                return _uiCulture;
            }
            set
            {
                _uiCulture = value;
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Initialised from the thread's UI culture when the service is constructed.
        /// </summary>
        private CultureInfo _uiCulture = CultureInfo.CurrentUICulture;
        #endregion
    }
}

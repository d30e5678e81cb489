/*
 * Keeps the languages of a library, one per culture name, as an observable list plus a dictionary
 * keyed by Culture, and tracks which culture is the default. Lookups and edits first call
 * EnsureHashRegistry, which rebuilds the dictionary from the list whenever their counts differ.
 * Removing the default language moves the default to the first language left, or to null when none
 * is left.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;

namespace garmeTro.Core.Entities.Sop.Localisation {
    public class LanguageLibrary : DirtyBase {
        #region Fields

        /// <summary>
        /// Starts as Language.Default's culture, so the fallback in AddLanguage applies only after
        /// the default has been set to null or empty.
        /// </summary>
        private string _DefaultLanguage = Language.Default.Culture;

        private ObservableCollection<Language> _languages = new ObservableCollection<Language>();

        private Dictionary<string, Language> _languageRegistry = new Dictionary<string, Language>();

        #endregion Fields

        #region Constructors
        public LanguageLibrary() {
        }

        public string DefaultLanguage {
            get { return _DefaultLanguage; }
            set {
                if (_DefaultLanguage == value) return;
                // Constructing a CultureInfo throws for a name the platform does not recognise, so
                // an unknown culture fails here before it is stored; null skips the check.
                var culture = value == null ? null : new CultureInfo(value);
                _DefaultLanguage = value;
                RaisePropertyChanged("DefaultLanguage");
            }
        }

        public ObservableCollection<Language> Languages {
            get {
                EnsureHashRegistry();
                return _languages;
            }
            set {
                if (_languages == value) return;
                _languages = value;
                _languageRegistry.Clear();
                RaisePropertyChanged("Languages");
            }
        }

        public Language this[string cultureId] {
            get {
                EnsureHashRegistry();
                var info = new CultureInfo(cultureId);
                // Dictionary indexing throws KeyNotFoundException for a valid culture that is not
                // in the library.
                return _languageRegistry[cultureId];
            }
        }
        #endregion

        #region Methods


        public void AddLanguage(Language language) {
            EnsureHashRegistry();
            // A second language with the same Culture is ignored, unlike
            // Language.AddLocalizedEntity, which replaces. Writing the field directly below sets
            // the default without raising DefaultLanguage.
            if (!_languageRegistry.ContainsKey(language.Culture)) {
                _languageRegistry.Add(language.Culture, language);
                _languages.Add(language);
                if (string.IsNullOrEmpty(DefaultLanguage))
                    _DefaultLanguage = language.Culture;
            }
        }

        public void RemoveLanguage(string languageId) {
            EnsureHashRegistry();
            if (!_languageRegistry.ContainsKey(languageId)) return;
            _languageRegistry.Remove(languageId);
            _languages.Remove(_languages.FirstOrDefault((lang) => lang.Culture.Equals(languageId)));
            if (DefaultLanguage != languageId) return;
            if (_languages.Count == 0) {
                // Removing the default language resets the default to the first one left.
                DefaultLanguage = null;
            } else {
                DefaultLanguage = _languages.First().Culture;
            }
        }

        public bool HasLanguage(CultureInfo culture) {
            EnsureHashRegistry();
            // CultureInfo.Name gives the canonical spelling, such as "en-US", and the dictionary
            // compares strings case-sensitively, so stored cultures have to use that same spelling
            // to match.
            return _languageRegistry.ContainsKey(culture.Name);
        }

        public override void AttachHandlers() {
            base.AttachHandlers();
            AttachEntityCollectionHandlers(Languages);
        }

        private void EnsureHashRegistry() {
            // Only the counts are compared, and this class has no change handler on the list, so
            // changes should go through AddLanguage and RemoveLanguage. A duplicate Culture in the
            // list makes Add throw.
            if (_languages.Count == _languageRegistry.Count) return;
            _languageRegistry.Clear();
            foreach (var language in _languages)
                _languageRegistry.Add(language.Culture, language);
        }
        #endregion
    }
}

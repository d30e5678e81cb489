/*
 * Edits a LanguageLibrary through a current culture and a default culture, each paired with the
 * library's Language entry of the same culture name. Setting either culture first adds the
 * language to the library if it is missing, then looks up its Language and raises change
 * notifications for both halves of the pair. The current-culture setter also fires
 * CurrentCultureChanged. The constructor uses an empty library for null and seeds one language
 * when the library has no default. It then lists the library's languages as cultures and makes the
 * default current.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using garmeTro.Core.Entities.Sop.Localisation;

namespace garmeTro.Designer.Core.ViewModels
{
	public class LanguageLibraryViewModel : DirtyViewModelBase
	{
		private readonly LanguageLibrary library;
		private CultureInfo currentCulture;
		private CultureInfo defaultCulture;
		private Language currentLanguage;
		private Language defaultLanguage;
		/// <summary>
		/// Initialised here because InitLanguageLibrary runs from the constructor, and its
		/// AddLanguage call appends to this collection before the constructor rebuilds it.
		/// </summary>
		private ObservableCollection<CultureInfo> availableCultures = new ObservableCollection<CultureInfo>();

		
		
		public LanguageLibraryViewModel(LanguageLibrary library)
		{
			if (library == null) library = new LanguageLibrary();
			this.library = library;
			
			// With no default yet, one language built from Language.Default's culture is added.
			// While DefaultCulture is still null, AddLanguage also makes it the default.
			if (string.IsNullOrEmpty(this.library.DefaultLanguage))
			{
				InitLanguageLibrary();
			}

			// Replaces the collection with one CultureInfo per entry of library.Languages, so
			// AvailableCultures mirrors the library after construction.
			availableCultures = new ObservableCollection<CultureInfo>();
			foreach (Language language in library.Languages)
			{
				availableCultures.Add(new CultureInfo(language.Culture));
			}
			
			DefaultCulture = new CultureInfo(library.DefaultLanguage);
			DefaultLanguage = library[library.DefaultLanguage];
			CurrentCulture = defaultCulture;
			CurrentLanguage = defaultLanguage;
		}

		public event Action<object, CultureInfo> CurrentCultureChanged;

		public CultureInfo CurrentCulture
		{
			get { return currentCulture; }
			set
			{
				// AddLanguage sets CurrentCulture itself, so for a new culture this setter is
				// re-entered before the outer call finishes.
				if (!library.HasLanguage(value))
					AddLanguage(value);
				currentCulture = value;
				// Languages are keyed by the culture name, as HasLanguage and the library's default
				// language are.
				CurrentLanguage = library[currentCulture.Name];
				
				RaisePropertyChanged("CurrentCulture");
				OnCurrentCultureChanged(value);
			}
		}

		public CultureInfo DefaultCulture
		{
			get { return defaultCulture; }
			set
			{
				// Adds a missing culture the same way the current-culture setter does, so the
				// default always names a language present in the library.
				if (!library.HasLanguage(value)) AddLanguage(value);
				defaultCulture = value;
				DefaultLanguage = library[defaultCulture.Name];
				RaisePropertyChanged("DefaultCulture");
			}
		}

		public Language CurrentLanguage
		{
			get { return currentLanguage; }
			private set 
			{ 
				// Reference equality skips repeated notifications. CurrentCulture is raised too
				// because the culture and language are bound as a pair.
				if (currentLanguage == value) return;
				currentLanguage = value;
				RaisePropertyChanged("CurrentLanguage");
				RaisePropertyChanged("CurrentCulture");

			}
		}

		public Language DefaultLanguage
		{
			get { return defaultLanguage; }
			private set 
			{ 
				if (defaultLanguage == value) return;
				defaultLanguage = value;
				RaisePropertyChanged("DefaultLanguage");
				RaisePropertyChanged("DefaultCulture");
			}
		}

		public ObservableCollection<CultureInfo> AvailableCultures 
		{ 
			get { return availableCultures; }
		}

		public IList<Language> AvailableLanguages 
		{ 
			get { return library.Languages; }
		}

		public Language this[string cultureId] 
		{
			get { return library[cultureId]; }
		}

		/// <summary>
		/// Keys the new Language by cultureId.Name and makes it current. If no default culture
		/// exists yet, as during construction, it also becomes the default.
		/// </summary>
		public void AddLanguage(CultureInfo cultureId)
		{
			Language language = new Language(cultureId.Name);
			library.AddLanguage(language);
			availableCultures.Add(cultureId);
			CurrentCulture = cultureId;
			CurrentLanguage = library[language.Culture];
			if (DefaultCulture == null)
			{
				DefaultCulture = cultureId;
				DefaultLanguage = language;
			}
			RaisePropertyChanged("AvailableCultures");
		}

		private void OnCurrentCultureChanged(CultureInfo newValue)
		{
			// The event is raised only when at least one handler is attached.
			if (CurrentCultureChanged != null)
				CurrentCultureChanged(this, newValue);
		}

		private void InitLanguageLibrary()
		{
			AddLanguage(new CultureInfo(Language.Default.Culture));
		}
	}
}

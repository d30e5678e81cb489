/*
 * Binds a LocalizedNode's Title and Description to entries in the current language of a language
 * library, creating those entries on demand and seeding them from the node's own text when they
 * are empty. Setting Node moves the DirtyChanged subscription, runs the subclass hooks, ensures
 * both localized properties exist and then calls Update, which copies the node's dirty flag. Every
 * change to either localized property goes through a handler that marks the node dirty and raises
 * the matching view-model property. The language library view model is built once, from the first
 * non-null Node, and is then kept.
 */
using System.ComponentModel;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Entities.Sop.Localisation;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Interfaces;
using garmeTro.Designer.Core.Interfaces;

namespace garmeTro.Designer.Core.ViewModels.Core
{
    /// <summary>
    /// A viewmodel that supports localization.
    /// </summary>
    public class LocalizedViewModel : DirtyViewModelBase, ILanguageDictionaryProvider, ITitled
    {
        private LanguageLibraryViewModel _languageLibraryViewModel;
        private LocalizedNode _node;
        private string _title;
        private string _description;
        private LocalizedProperty _localizedTitle;
        private LocalizedProperty _localizedDescription;

        public LocalizedViewModel()
        {
            
        }

        /// <summary>
        /// This goes through the Node setter, so overrides of OnNodeChanging, OnNodeChanged and
        /// Update run here, before any derived constructor body.
        /// </summary>
        public LocalizedViewModel(LocalizedNode node)
        {
            Node = node;
        }

        /// <inheritdoc />
        public virtual string Title
        {
            get
            {
                // The localized property is found or created in the current language on every
                // read, so reading Title can add entries to the language.
                EnsureTitleAsLocalizedProperty();
                return LocalizedTitle.PropertyValue;
            }
            set
            {
                EnsureTitleAsLocalizedProperty();
                if (LocalizedTitle.PropertyValue == value)
                {
                    return;
                }
                // The handler attached by EnsureTitleAsLocalizedProperty marks the node dirty and
                // raises Title.
                LocalizedTitle.PropertyValue = value;
            }
        }

        public virtual string Description
        {
            get
            {
                EnsureDescriptionAsLocalizedProperty();
                return LocalizedDescription.PropertyValue;
            }
            set
            {
                // Unlike Title, this setter does not ensure the property first. It relies on
                // LocalizedDescription having been set by the Node setter or by an earlier read.
                if (LocalizedDescription.PropertyValue == value)
                {
                    return;
                }
                // As for Title, the localized property's handler marks the node dirty and raises
                // Description.
                LocalizedDescription.PropertyValue = value;
            }
        }

        public LanguageLibraryViewModel LanguageLibraryViewModel
        {
            get
            {
                // The library is created lazily from Node.LocalizedLanguage and only while the
                // field is still null. A later change of Node does not rebuild it.
                if (_languageLibraryViewModel == null && Node != null)
                {
                    _languageLibraryViewModel = new LanguageLibraryViewModel(Node.LocalizedLanguage);
                }
                return _languageLibraryViewModel;
            }
        }

        public LocalizedNode Node
        {
            get { return _node; }
            set
            {
                // Assigning the same reference returns at once, with no hooks, notifications or
                // Update.
                if (_node == value)
                {
                    return;
                }
                if (_node != null)
                {
                    // Detach from the outgoing node so its dirty changes stop raising property
                    // changes here.
                    _node.DirtyChanged -= RaisePropertyChanged;
                }
                var oldNode = _node;
                var newNode = value;
                // OnNodeChanging still sees the old node in _node. OnNodeChanged runs after the
                // field holds the new one.
                OnNodeChanging(oldNode, newNode);
                _node = value;
                OnNodeChanged(oldNode, newNode);
                RaisePropertyChanged(()=>Node);
                // The localized properties must exist before Update, because Update reads
                // LocalizedDescription.PropertyValue.
                OnNodeOrLanguageChanged();
                Update();

                // A null node gets no DirtyChanged subscription.
                if (_node == null)
                {
                    return;
                }

                // Removing before adding leaves exactly one subscription, even if the handler is
                // already attached.
                _node.DirtyChanged -= RaisePropertyChanged;
                _node.DirtyChanged += RaisePropertyChanged;
            }
        }

        protected virtual void OnNodeChanging(LocalizedNode oldNode, LocalizedNode newNode)
        {
        }

        protected virtual void OnNodeChanged(LocalizedNode oldNode, LocalizedNode newNode)
        {
        }

        protected LocalizedProperty LocalizedTitle
        {
            get { return _localizedTitle; }
            private set
            {
                _localizedTitle = value;
            }
        }

        protected LocalizedProperty LocalizedDescription
        {
            get { return _localizedDescription; }
            private set
            {
                _localizedDescription = value;
            }
        }

        /// <summary>
        /// Mirrors the node's dirty flag into this view model and returns early when there is no
        /// node.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            if (Node == null)
            {
                return;
            }
            IsDirty = Node.IsDirty;
            // This needs LocalizedDescription to be non-null, which OnNodeOrLanguageChanged
            // guarantees when Update is reached through the Node setter.
            _description = LocalizedDescription.PropertyValue;
        }

        private void OnNodeOrLanguageChanged()
        {
            if (Node == null)
            {
                return;
            }
            EnsureTitleAsLocalizedProperty();
            EnsureDescriptionAsLocalizedProperty();
        }

        /// <summary>
        /// Handlers are removed and re-added because this runs on every Title read and write, and a
        /// plain += would stack duplicates. The handler is added after the seeding, so seeding is
        /// not an edit.
        /// </summary>
        private void EnsureTitleAsLocalizedProperty()
        {
            LocalizedTitle = EnsureNodeIsLocalizedProperty(nameof(Title));
            LocalizedTitle.PropertyChanged -= LocalizedTitleOnPropertyChanged;
            // Seeding happens only when the localized value is empty and the node has text. For
            // example, "" with Node.Title "Check valve" becomes "Check valve", while "" with an
            // empty Node.Title stays unchanged.
            if (string.IsNullOrEmpty(LocalizedTitle.PropertyValue))
            {
                if (!string.IsNullOrEmpty(Node.Title))
                {
                    LocalizedTitle.PropertyValue = Node.Title;
                }
            }
            LocalizedTitle.PropertyChanged += LocalizedTitleOnPropertyChanged;
        }

        /// <summary>
        /// Every change of the localized property, through the Title setter or made straight on
        /// it, marks the node dirty and refreshes bindings.
        /// </summary>
        private void LocalizedTitleOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(LocalizedProperty.PropertyValue))
            {
                Node.IsDirty = true;
                RaisePropertyChanged(() => Title);
            }
        }
        
        /// <summary>
        /// This is the Description counterpart of LocalizedTitleOnPropertyChanged. Any
        /// PropertyValue change marks the node dirty and refreshes Description bindings.
        /// </summary>
        private void LocalizedDescriptionOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(LocalizedProperty.PropertyValue))
            {
                Node.IsDirty = true;
                RaisePropertyChanged(() => Description);
            }
        }

        private void EnsureDescriptionAsLocalizedProperty()
        {
            LocalizedDescription = EnsureNodeIsLocalizedProperty(nameof(Description));
            LocalizedDescription.PropertyChanged -= LocalizedDescriptionOnPropertyChanged;
            // As for Title, the handler is detached while seeding, so copying Node.Description in
            // is not treated as an edit.
            if (string.IsNullOrEmpty(LocalizedDescription.PropertyValue))
            {
                if (!string.IsNullOrEmpty(Node.Description))
                {
                    LocalizedDescription.PropertyValue = Node.Description;
                }
            }
            LocalizedDescription.PropertyChanged += LocalizedDescriptionOnPropertyChanged;
        }

        /// <summary>
        /// Looks up the node's entity by Id in the current language and then the named property
        /// inside it, creating and adding each one if it is missing. Later calls return the same
        /// stored instance, so handlers attach to a stable object. Node must not be null.
        /// </summary>
        private LocalizedProperty EnsureNodeIsLocalizedProperty(string propertyName)
        {
            var node = Node;
            var localizedEntity = LanguageLibraryViewModel.CurrentLanguage[node.Id];
            if (localizedEntity == null)
            {
                localizedEntity = new LocalizedEntity(node.Id);
                // The LanguageLibraryViewModel read above has already filled the field, so it is
                // non-null here.
                _languageLibraryViewModel.CurrentLanguage.AddLocalizedEntity(localizedEntity);
            }
            var localizedProperty = localizedEntity[propertyName];
            if (localizedProperty == null)
            {
                localizedProperty = new LocalizedProperty(propertyName);
                localizedEntity.AddProperty(localizedProperty);
            }
            return localizedProperty;
        }
    }
}

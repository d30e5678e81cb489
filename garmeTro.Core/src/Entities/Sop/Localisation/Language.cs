/*
 * Holds the localized entities of one culture in two forms: an observable list for binding, and a
 * dictionary keyed by EntityId for fast lookup. The list is the source of truth. Any change to it
 * clears the dictionary through the CollectionChanged handler, and every lookup, add or remove
 * first calls EnsureHashRegistry to rebuild the dictionary from the list. Adding an entity whose
 * EntityId is already present replaces the earlier one and logs both property sets as warnings.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;

namespace garmeTro.Core.Entities.Sop.Localisation {
    public class Language : DirtyBase {
        #region Fields

        private string _cultureId;

        /// <summary>
        /// One instance shared by the whole process; LanguageLibrary takes its Culture as its
        /// starting default.
        /// </summary>
        private static readonly Language _default = new Language("en-US");

        private ObservableCollection<LocalizedEntity> _localizedEntities = new ObservableCollection<LocalizedEntity>();

        /// <summary>
        /// Emptied by every change to the list and rebuilt lazily, so it is read only after
        /// EnsureHashRegistry has run.
        /// </summary>
        private Dictionary<Guid, LocalizedEntity> _localizedEntityRegistry = new Dictionary<Guid, LocalizedEntity>();

        #endregion Fields

        #region Constructors

        public Language() {
            _localizedEntities.CollectionChanged += OnLocalizedEntitiesChanged;
        }

        public Language(string cultureId) : this() {
            Culture = cultureId;
        }
        #endregion

        #region Properties

        public static Language Default {
            get { return _default; }
        }


        public string Culture {
            get { return _cultureId; }
            set {
                if (_cultureId == value) return;
                _cultureId = value;
                RaisePropertyChanged("Culture");
            }
        }

        public ObservableCollection<LocalizedEntity> LocalizedEntities {
            get { return _localizedEntities; }
            set {
                if (_localizedEntities == value) return;
                // Moving the handler to the new list ties the registry clearing to whichever list
                // is current, and the old list is no longer watched.
                _localizedEntities.CollectionChanged -= OnLocalizedEntitiesChanged;
                _localizedEntities = value;
                _localizedEntities.CollectionChanged += OnLocalizedEntitiesChanged;
                _localizedEntityRegistry.Clear();
                EnsureHashRegistry();
                RaisePropertyChanged("LocalizedEntities");
            }
        }

        /// <summary>
        /// Returns null rather than throwing for an unknown id.
        /// </summary>
        public LocalizedEntity this[Guid entityId] {
            get {
                EnsureHashRegistry();
                if (!_localizedEntityRegistry.ContainsKey(entityId)) return null;
                return _localizedEntityRegistry[entityId];
            }
        }
        #endregion

        #region Methods

        public void AddLocalizedEntity(LocalizedEntity localizedEntity) {
            EnsureHashRegistry();
            // The registry entry is written first, but the Remove and Add below each fire
            // CollectionChanged and clear the registry again, so the next lookup rebuilds it from
            // the list.
            _localizedEntityRegistry[localizedEntity.EntityId] = localizedEntity;
            // Example: with entity A (id X) in the list, adding A2 with id X removes A, traces A's
            // and A2's properties as Name=Value pairs joined by commas, then appends A2, so the
            // list still holds one entry for X.
            var previousInstance = _localizedEntities.FirstOrDefault(le => le.EntityId == localizedEntity.EntityId);
            if (previousInstance != null) {
                _localizedEntities.Remove(previousInstance);
                Mvx.Trace(MvxTraceLevel.Warning, "Replacearing already exsiting localization of {0}", previousInstance.EntityId);
                var previousValues = "Previous properties: " + string.Join(",",
                    previousInstance.LocalizedProperties.Select(p => string.Format("{0}={1}", p.PropertyName, p.PropertyValue)));
                var newValues = "New properties: " + string.Join(",",
                    localizedEntity.LocalizedProperties.Select(p => string.Format("{0}={1}", p.PropertyName, p.PropertyValue)));
                Mvx.Trace(MvxTraceLevel.Warning, previousValues);
                Mvx.Trace(MvxTraceLevel.Warning, newValues);
                // Pauses an attached debugger so that a duplicate localization is noticed while
                // debugging; without a debugger, execution simply continues.
                if(System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
            }
            _localizedEntities.Add(localizedEntity);
        }
        
        /// <summary>
        /// An unknown id does nothing; a known id is taken out of both the dictionary and the list.
        /// </summary>
        public void RemoveLocalizedEntity(Guid entityId) {
            EnsureHashRegistry();
            if (!_localizedEntityRegistry.ContainsKey(entityId)) return;
            _localizedEntityRegistry.Remove(entityId);
            _localizedEntities.Remove(_localizedEntities.FirstOrDefault((localized) => localized.EntityId.Equals(entityId)));
        }

        public override void AttachHandlers() {
            base.AttachHandlers();
            AttachEntityCollectionHandlers(LocalizedEntities);
        }

        /// <summary>
        /// Any edit of the list, also one made straight on it, drops the registry, which is then
        /// rebuilt on the next lookup.
        /// </summary>
        private void OnLocalizedEntitiesChanged(object sender, NotifyCollectionChangedEventArgs e) {
            _localizedEntityRegistry.Clear();
        }

        private void EnsureHashRegistry() {
            // The rebuild runs when the counts differ, which includes a registry dropped by an
            // edit of the list. Duplicate EntityIds in the list make Add throw.
            if (_localizedEntityRegistry.Count == _localizedEntities.Count) return;
            _localizedEntityRegistry.Clear();
            if (_localizedEntities == null) return;
            foreach (var localizedEntity in _localizedEntities)
                _localizedEntityRegistry.Add(localizedEntity.EntityId, localizedEntity);
        }
        #endregion
     }
}

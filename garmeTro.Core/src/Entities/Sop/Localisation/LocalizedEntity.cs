/*
 * Keeps one entity's translated property values as an observable list for binding and a dictionary
 * keyed by property name for lookups. AddProperty and RemoveProperty update both together. Every
 * lookup and edit first calls EnsureHashRegistry, which rebuilds the dictionary from the list when
 * needed. Replacing the list clears the dictionary and rebuilds it at once. AttachHandlers passes
 * the list to the base class's collection handling.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;

namespace garmeTro.Core.Entities.Sop.Localisation {
    /// <summary>
    /// Translations of one entity's properties, keyed by property name.
    /// </summary>
    public class LocalizedEntity : DirtyBase {
        #region Fields

        /// <summary>
        /// Language files this entity under this id in both its list and its registry.
        /// </summary>
        private Guid _entityId;

        private ObservableCollection<LocalizedProperty> _localizedProperties = new ObservableCollection<LocalizedProperty>();

        private Dictionary<string, LocalizedProperty> _propertyRegistry = new Dictionary<string, LocalizedProperty>();

        #endregion Fields

        #region CTORS
        public LocalizedEntity() {
        }

        public LocalizedEntity(Guid entityId) {
            EntityId = entityId;
        }
        #endregion

        #region Properties
        public Guid EntityId {
            get { return _entityId; }
            set {
                if (_entityId == value) return;
                _entityId = value;
                RaisePropertyChanged("EntityId");
            }
        }

        public ObservableCollection<LocalizedProperty> LocalizedProperties {
            get { return _localizedProperties; }
            set {
                // The check compares references, so assigning the same collection keeps the
                // registry. A different one is indexed right away, and an empty one leaves the
                // registry empty.
                if (_localizedProperties == value) return;
                _localizedProperties = value;
                _propertyRegistry.Clear();
                EnsureHashRegistry();
                RaisePropertyChanged("LocalizedProperties");
            }
        }

        public LocalizedProperty this[string propertyName] {
            get {
                EnsureHashRegistry();
                // A null or empty name, or an unknown one, gives null instead of throwing.
                return string.IsNullOrEmpty(propertyName) || !_propertyRegistry.ContainsKey(propertyName) ? null : _propertyRegistry[propertyName];
            }
        }
        #endregion
        #region  Methods
        public void AddProperty(LocalizedProperty localizedProperty) {
            EnsureHashRegistry();
            // Removing first makes Add act as a replace, so Dictionary.Add cannot throw on a
            // repeated name.
            RemoveProperty(localizedProperty.PropertyName);
            _propertyRegistry.Add(localizedProperty.PropertyName, localizedProperty);
            // The entry goes to the end of the list. For example, adding "Name" twice leaves one
            // "Name" entry, the later one, placed after the others.
            _localizedProperties.Add(localizedProperty);
        }

        public void RemoveProperty(string propertyName) {
            EnsureHashRegistry();
            // An unknown name is ignored. The list search matches PropertyName with the same
            // ordinal string comparison the dictionary uses, so both drop the same item.
            if (!_propertyRegistry.ContainsKey(propertyName)) return;
            _propertyRegistry.Remove(propertyName);
            _localizedProperties.Remove(_localizedProperties.FirstOrDefault((property) => property.PropertyName.Equals(propertyName)));
        }

        public override void AttachHandlers() {
            base.AttachHandlers();
            AttachEntityCollectionHandlers(LocalizedProperties);
        }

        private void EnsureHashRegistry() {
            // Like Language, this rebuilds only when the counts differ, and duplicate names in the
            // list throw during the rebuild.
            if (_localizedProperties.Count == _propertyRegistry.Count) return;
            _propertyRegistry.Clear();
            if (_localizedProperties == null) return;
            foreach (var localizedProperty in _localizedProperties)
                _propertyRegistry.Add(localizedProperty.PropertyName, localizedProperty);
        }
        #endregion
     }
}

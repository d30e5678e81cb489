/*
 * A name/value pair that holds one localized value of an entity's property and raises
 * PropertyChanged only when a value actually changes.
 */
using System;

namespace garmeTro.Core.Entities.Sop.Localisation {
    public class LocalizedProperty : DirtyBase {
        #region Fields

        private string _PropertyName;

        private string _propertyValue;

        #endregion Fields

        #region CTORS
        public LocalizedProperty() {
        }

        public LocalizedProperty(string propertyName) {
            PropertyName = propertyName;
        }
        #endregion

        #region Properties

        public string PropertyName {
            get { return _PropertyName; }
            set {
                if (_PropertyName == value) return;
                _PropertyName = value;
                RaisePropertyChanged("PropertyName");
            }
        }

        public string PropertyValue {
            get { return _propertyValue; }
            set {
                if (_propertyValue == value) return;
                _propertyValue = value;
                RaisePropertyChanged("PropertyValue");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Two properties are equal when both name and value match. Because object.Equals treats
        /// two nulls as equal, two properties named "Title" with no value compare equal, while null
        /// or any other type gives false.
        /// </summary>
        public override bool Equals(object obj) {
            var compared = obj as LocalizedProperty;
            if (null == compared) return false;
            return object.Equals(compared.PropertyName,PropertyName) && object.Equals(compared.PropertyValue, PropertyValue);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
        #endregion
    }
}

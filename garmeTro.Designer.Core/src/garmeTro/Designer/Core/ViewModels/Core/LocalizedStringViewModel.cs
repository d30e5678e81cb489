/*
 * Exposes one localized string to a view through four caller-supplied delegates for reading,
 * writing, the default value and the read-only state, so the view model holds no storage itself.
 * Every property access calls its delegate again.
 */
using System;
using Cirrious.MvvmCross.ViewModels;

namespace garmeTro.Designer.Core.ViewModels.Core
{
    public class LocalizedStringViewModel : MvxViewModel
    {
        private readonly Func<bool> _readOnlyCheck;
        private readonly Func<string> _getDefaultValue;
        private readonly Action<string> _setter;
        private readonly Func<string> _getter;

        public LocalizedStringViewModel(Func<string> getter, Action<string> setter, Func<string> getDefaultValue, Func<bool> readOnlyCheck)
        {
            _getter = getter;
            _setter = setter;
            _getDefaultValue = getDefaultValue;
            _readOnlyCheck = readOnlyCheck;
        }

        public bool IsReadOnly
        {
            get { return _readOnlyCheck(); }
        }

        public string LocalizedValue
        {
            get { return _getter(); }
            set
            {
                // Only a write raises a change notification, and only after the setter delegate
                // has stored the value.
                _setter(value);
                RaisePropertyChanged(()=>LocalizedValue);
            }
        }

        public string DefaultValue
        {
            get { return _getDefaultValue(); }
        }
    }
}

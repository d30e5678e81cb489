/*
 * Holds settings in memory only: License lives in a backing field, Save does nothing, and the
 * generic GetValue and SetValue throw NotSupportedException for any name.
 */
using garmeTro.Platform.Core.Services.Settings;
using System;

namespace garmeTro.Platform.Core.Services.Settings
{
    public class SettingsService : ISettingsService
    {
        private string _license;

        /// <summary>
        /// Returns exactly what was last assigned, with no validation; it is null until set.
        /// </summary>
        public string License
        {
            get
            {
                return _license;
            }

            set
            {
                _license = value;
            }
        }

        public void Save()
        {
        }

        public T GetValue<T>(string name)
        {
            throw new NotSupportedException();
        }

        public void SetValue<T>(string name, T value)
        {
            throw new NotSupportedException();
        }
    }
}

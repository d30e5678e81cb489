using Cirrious.CrossCore;
using garmeTro.Designer.Core.Interfaces;

namespace garmeTro.Designer.Core.Resources
{
    /// <summary>
    /// Display strings of the designer's style.
    /// </summary>
    public static class AppStyleResources
    {
        public const string ChangedPropertyMessagePattern = "Changed {0}";
    }

    /// <summary>
    /// Texts looked up by key through the localization service.
    /// </summary>
    public class LocalizedStrings
    {
        public string this[string key]
        {
            get { return Mvx.Resolve<ILocalizationService>().GetString(key); }
        }
    }
}

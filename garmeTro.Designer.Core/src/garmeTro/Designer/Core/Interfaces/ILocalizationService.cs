/*
 * Contract for looking up localized strings by resource key under a settable UI culture.
 */
using System.Globalization;

namespace garmeTro.Designer.Core.Interfaces
{
    public interface ILocalizationService
    {
        string GetString(string resourceKey);

        CultureInfo CurrentUICulture { get; set; }
    }
}

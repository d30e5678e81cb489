/*
 * Contract exposing the language library view model to its consumers.
 */
using garmeTro.Designer.Core.ViewModels;

namespace garmeTro.Designer.Core.Interfaces
{
    public interface ILanguageDictionaryProvider
    {
        LanguageLibraryViewModel LanguageLibraryViewModel { get; }
    }
}

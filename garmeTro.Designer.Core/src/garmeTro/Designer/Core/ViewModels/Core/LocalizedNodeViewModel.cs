using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.ViewModels.MindMap;

namespace garmeTro.Designer.Core.ViewModels.Core
{
    /// <summary>
    /// Base class for all node view models which want to expose a localized node.
    /// </summary>
    public abstract class LocalizedNodeViewModel : MindMapNodeViewModelBase, ILanguageDictionaryProvider
    {
        /// <summary>
        /// Some fields to store hold internal state or reference other view models
        /// </summary>
        private LanguageLibraryViewModel languageLibraryViewModel;

        /// <summary>
        /// The node passed here is also the model the base class keeps, so the language library
        /// always reflects that same node.
        /// </summary>
        public LocalizedNodeViewModel(garmeTro.Core.Entities.Sop.Nodes.LocalizedNode node, bool createChildViewModels): 
            base(node, createChildViewModels)
        {
        }
        /// <summary>
        /// The language specific resources of the associated translation node for binding at runtime
        /// </summary>
        public LanguageLibraryViewModel LanguageLibraryViewModel
        {
            // Read-only so views bind to one library instance for the whole life of this view
            // model. Built on first read from the node's localized language: child view models
            // made during the base constructor already ask for it.
            get { return languageLibraryViewModel ?? (languageLibraryViewModel = new LanguageLibraryViewModel(((LocalizedNode)Node).LocalizedLanguage)); }
        }
    }
}

using System.Linq;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Localisation;
using garmeTro.Core.Entities.Sop.Nodes;

namespace garmeTro.Platform.Core.Strategies
{
    /// <summary>
    /// Before saving, moves each node's translations into its root form or Vob library; after
    /// saving and on load, hands them back to the nodes.
    /// </summary>
    public class LocalizedEntitiesStrategy : ISaveStrategy, ILoadStrategy
    {
        #region ISaveStrategy implementation

        /// <summary>
        /// ISaveStrategy implementation.
        /// Collecting localized entities on all nodes into language libraries and deleting entities from nodes.
        /// </summary>
        /// <param name="setup">The setup.</param>
        public void OnSaving(SopSetup setup)
        {
            // Both forms and Vobs are roots with their own language library.
            foreach (Form form in setup.AvailableForms)
                CollectLocalizedEntities(form);

            foreach (Vob vob1 in setup.AvailableVobs)
                CollectLocalizedEntities(vob1);
        }

        /// <summary>
        /// ISaveStrategy implementation.
        /// Distributing localized entities from language libraries to nodes.
        /// </summary>
        /// <param name="setup">The setup.</param>
        public void OnSaved(SopSetup setup)
        {
            // Translations are restored after saving so the in-memory model looks the same as
            // before OnSaving.
            foreach (Form form in setup.AvailableForms)
                DistributeLocalizedEntities(form);

            foreach (Vob vob1 in setup.AvailableVobs)
                DistributeLocalizedEntities(vob1);
        }

        #endregion

        #region ILoadStrategy implementation

        /// <summary>
        /// ILoadStrategy implementation.
        /// Distributing localized entities from language libraries to nodes.
        /// </summary>
        /// <param name="setup">The setup.</param>
        public void OnLoad(SopSetup setup)
        {
            foreach (Form form in setup.AvailableForms)
                DistributeLocalizedEntities(form);

            foreach (Vob vob1 in setup.AvailableVobs)
                DistributeLocalizedEntities(vob1);
        }

        #endregion

        /// <summary>
        /// Collects the localized entities.
        /// </summary>
        /// <param name="root">The root.</param>
        private void CollectLocalizedEntities(LocalizedNode root)
        {
            foreach (LocalizedNode localizedNode in root.GetDescendants().OfType<LocalizedNode>())
            {
                if (localizedNode.LocalizedLanguage != null)
                {
                    foreach (Language language1 in localizedNode.LocalizedLanguage.Languages)
                    {
                        foreach (LocalizedEntity localizedEntity1 in language1.LocalizedEntities)
                        {
                            // The indexer is expected to return the root's language for this
                            // culture, so the root must already hold every culture used by its
                            // descendants.
                            Language language2 = root.LocalizedLanguage[language1.Culture];
                            language2.AddLocalizedEntity(localizedEntity1);
                        }
                    }
                    // The node's library is cleared and removed so only the root library is
                    // written.
                    localizedNode.LocalizedLanguage.Languages.Clear();
                    localizedNode.LocalizedLanguage = null;
                }
            }
        }

        /// <summary>
        /// Distributes the localized entities.
        /// </summary>
        /// <param name="root">The root.</param>
        private void DistributeLocalizedEntities(LocalizedNode root)
        {
            foreach (LocalizedNode localizedNode in root.GetDescendants().OfType<LocalizedNode>())
            {
                // Nodes stripped during saving get a fresh library here.
                if (localizedNode.LocalizedLanguage == null)
                    localizedNode.LocalizedLanguage = new LanguageLibrary();

                // Assumes the root's LocalizedLanguage is not null; a root without one throws
                // here.
                foreach (Language language1 in root.LocalizedLanguage.Languages)
                {
                    // Adds any culture the node lacks so the indexer below finds it.
                    if (localizedNode.LocalizedLanguage.Languages.All(l => l.Culture != language1.Culture))
                        localizedNode.LocalizedLanguage.AddLanguage(new Language { Culture = language1.Culture });

                    Language language2 = localizedNode.LocalizedLanguage[language1.Culture];
                    // Materialised with ToArray because entities are removed from language1 inside
                    // the loop.
                    LocalizedEntity[] localizedEntityArray =language1.LocalizedEntities.Where(ent => ent.EntityId == localizedNode.Id).ToArray();
                    foreach (LocalizedEntity localizedEntity1 in localizedEntityArray)
                    {
                        language2.AddLocalizedEntity(localizedEntity1);
                        // Moved entries leave the root library, so after distribution it holds
                        // only entities whose node was not found.
                        language1.RemoveLocalizedEntity(localizedEntity1.EntityId);
                    }
                }
            }
        }
    }
}

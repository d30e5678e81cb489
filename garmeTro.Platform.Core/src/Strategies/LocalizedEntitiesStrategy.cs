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

            foreach (Vob vob in setup.AvailableVobs)
                CollectLocalizedEntities(vob);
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

            foreach (Vob vob in setup.AvailableVobs)
                DistributeLocalizedEntities(vob);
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

            foreach (Vob vob in setup.AvailableVobs)
                DistributeLocalizedEntities(vob);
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
                    foreach (Language nodeLanguage in localizedNode.LocalizedLanguage.Languages)
                    {
                        foreach (LocalizedEntity localizedEntity in nodeLanguage.LocalizedEntities)
                        {
                            // The indexer is expected to return the root's language for this
                            // culture, so the root must already hold every culture used by its
                            // descendants.
                            Language rootLanguage = root.LocalizedLanguage[nodeLanguage.Culture];
                            rootLanguage.AddLocalizedEntity(localizedEntity);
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
                foreach (Language rootLanguage in root.LocalizedLanguage.Languages)
                {
                    // Adds any culture the node lacks so the indexer below finds it.
                    if (localizedNode.LocalizedLanguage.Languages.All(l => l.Culture != rootLanguage.Culture))
                        localizedNode.LocalizedLanguage.AddLanguage(new Language { Culture = rootLanguage.Culture });

                    Language nodeLanguage = localizedNode.LocalizedLanguage[rootLanguage.Culture];
                    // Materialised with ToArray because entities are removed from rootLanguage inside
                    // the loop.
                    LocalizedEntity[] nodeEntities =rootLanguage.LocalizedEntities.Where(ent => ent.EntityId == localizedNode.Id).ToArray();
                    foreach (LocalizedEntity localizedEntity in nodeEntities)
                    {
                        nodeLanguage.AddLocalizedEntity(localizedEntity);
                        // Moved entries leave the root library, so after distribution it holds
                        // only entities whose node was not found.
                        rootLanguage.RemoveLocalizedEntity(localizedEntity.EntityId);
                    }
                }
            }
        }
    }
}

using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Platform.Core.Utility;

namespace garmeTro.Platform.Core.Strategies
{
    /// <summary>
    /// Assigns static names to every form and all its descendants, both on load and before saving;
    /// WorkbookServiceStrategiesRegistry registers it for both.
    /// </summary>
    public class EnsureStaticNameStrategy : ILoadStrategy, ISaveStrategy
    {
        private readonly StaticNameAssigner assigner = new StaticNameAssigner();
        #region ILoadStrategy implementation

        public void OnLoad(SopSetup setup)
        {
            // The form itself is named first, then each descendant node.
            foreach (Form form in setup.AvailableForms)
            {
                assigner.Assign(form);
                EnsureStaticName(form.GetDescendants());
            }
        }

        #endregion

        #region ISaveStrategy implementation

        public void OnSaving(SopSetup setup)
        {
            foreach (Form form in setup.AvailableForms)
            {
                assigner.Assign(form);
                EnsureStaticName(form.GetDescendants());
            }
        }

        public void OnSaved(SopSetup setup)
        {
        }

        #endregion

        /// <summary>
        /// Ensures the static name.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        private void EnsureStaticName(System.Collections.Generic.IEnumerable<garmeTro.Core.Entities.Sop.Nodes.Node> nodes)
        {
            foreach (Node node in nodes)
            {
                assigner.Assign(node);
            }
        }
    }
}

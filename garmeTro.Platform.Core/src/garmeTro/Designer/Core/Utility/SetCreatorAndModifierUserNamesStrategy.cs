using System;
using garmeTro.Core.Entities.Sop;
using garmeTro.Platform.Core.Services;
using garmeTro.Platform.Core.Strategies;

namespace garmeTro.Designer.Core.Utility
{
    /// <summary>
    /// Stamps the saving user as modifier, and as creator only when no creator is set yet;
    /// WorkbookServiceStrategiesRegistry registers it.
    /// </summary>
    public class SetCreatorAndModifierUserNamesStrategy : ISaveStrategy
    {
        private readonly IUserIdentityProvider _identityProvider;

        public SetCreatorAndModifierUserNamesStrategy(IUserIdentityProvider identityProvider)
        {
            // Null is rejected at construction so the user name lookup in OnSaving never hits a
            // null provider.
            if (identityProvider == null) throw new ArgumentNullException("identityProvider");
            _identityProvider = identityProvider;
        }

        public void OnSaving(SopSetup setup)
        {
            var header = setup.SopSettings;
            // Whitespace-only creators count as missing and are overwritten.
            if (string.IsNullOrWhiteSpace(header.Creator))
                header.Creator = _identityProvider.GetUserName();
            header.ModifiedBy = _identityProvider.GetUserName();
        }

        public void OnSaved(SopSetup setup)
        {
        }
    }
}

using garmeTro.Core.Entities.Sop;
using System;

namespace garmeTro.Platform.Core.Strategies
{
    /// <summary>
    /// Raises the revision of the SOP version every time a SOP is saved.
    /// <para>A version that can not be parsed is replaced by 1.0.0.0.
    /// </para>
    /// </summary>
    public class RaiseVersionStrategy : ISaveStrategy
    {

        public void OnSaving(SopSetup setup)
        {
            Version version = null;

            Version UpdatedVersion = new Version(1, 0, 0, 0);

            if (Version.TryParse(setup.SopSettings.SopVersion, out version))
            {
                UpdatedVersion = new Version(version.Major, version.Minor, Math.Max(version.Build, 0), Math.Max(version.Revision, 0) + 1);
            }

            setup.SopSettings.SopVersion = UpdatedVersion.ToString();  

        }
        public void OnSaved(SopSetup setup)
        {
            return;
        }
    }
}

using System.Collections.Generic;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Evnonex.Wix.Bootstrapper.SystemValidation
{
	/// <summary>
	/// A web server role plus the features that belong to it.
	/// </summary>
	public class IISRole
	{
	    public string DisplayName { get; set; }
        /// <summary>
        /// this is the switch to enable complete role via /norestart /enablerole: RoleSwitch
        /// </summary>
        public string RoleSwitch { get; set; }

        public IList<IISFeature> Features { get; set; }


	    /// <summary>
	    /// Features starts as an empty list, so callers can add to it without a null check.
	    /// </summary>
	    public IISRole(string displayname, string roleSwitch)
	    {
		    DisplayName = displayname;
            RoleSwitch = roleSwitch;
            Features = new List<IISFeature>();
	    }
	}
}

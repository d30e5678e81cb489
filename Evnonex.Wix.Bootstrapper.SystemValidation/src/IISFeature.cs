using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Evnonex.Wix.Bootstrapper.SystemValidation
{
	/// <summary>
	/// One web server feature under an IISRole; plain data with no validation.
	/// </summary>
	public class IISFeature
	{
	    public string DisplayName { get; set; }
	    /// <summary>
	    /// this is the pkgmgr value of the feature
	    /// example /norestart /enablefeature:TelnetServer
	    /// </summary>
	    public string RoleSwitch { get; set; }
	    /// <summary>
	    /// Required and IsActive are independent flags; nothing here ties them together.
	    /// </summary>
	    public bool Required { get; set; }
		public string Key { get; set; }
		public bool IsActive { get; set; }
	}
}

/*
 * Returns the authenticated request user's name when running inside ASP.NET, otherwise the Windows
 * account running the process; under ASP.NET with no user set it returns null.
 */
using System.Security.Principal;
using System.Web;
using garmeTro.Platform.Core.Services;

namespace garmeTro.Platform.Win
{
    public class UserIdentityProvier : IUserIdentityProvider
    {
        public string GetUserName()
        {
            if (HttpContext.Current != null)
            {
                if (HttpContext.Current.User != null) return HttpContext.Current.User.Identity.Name;
            }
            else
            {
                var currentUser = WindowsIdentity.GetCurrent();
                if (currentUser != null) return currentUser.Name;
            }

            return null;
        }
    }
}

/*
 * Contract with a single method, GetUserName, that returns a string.
 */
namespace garmeTro.Platform.Core.Services
{
    public interface IUserIdentityProvider
    {
        string GetUserName();
    }
}

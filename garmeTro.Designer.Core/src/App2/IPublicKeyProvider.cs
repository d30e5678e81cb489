/*
 * Declares a lookup that returns a public key string for a given key.
 */
namespace App2
{
    public interface IPublicKeyProvider
    {
        string GetPublicKey(string key);
    }
}

namespace App2
{
    public interface IPublicKeyProvider
    {
        string Localize(string key);
    }
}

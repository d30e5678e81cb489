namespace App2
{
    public interface IConfigurator
    {
        /// <summary>
        /// Points the configuration at the default paths; true when it was updated.
        /// </summary>
        bool UpdateDefaultPaths();
    }
}

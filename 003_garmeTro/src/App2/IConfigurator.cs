namespace App2
{
    public interface IConfigurator
    {
        /// <summary>
        /// Readiness check to make before relying on configuration.
        /// </summary>
        bool UpdateDefaultPaths();
    }
}

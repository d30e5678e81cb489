namespace garmeTro.Platform.Core
{
    /// <summary>
    /// Container for several constants
    /// </summary>
    public class PlatformConstants
    {
        #region Application settings constante

        /// <summary>
        /// Defines constant where url to web service provider by  <see cref="GARMETROService"/> is stored
        /// </summary>
        public const string GARMETRO_SERVERURL = "GARMETRO_SERVERURL";

        /// <summary>
        /// Defines constant where service url of <see cref="Dox42Service"/> is stored
        /// </summary>
        public const string DOX42_SERVICEURL = "DOX42_SERVICEURL";

        #endregion
    }
}

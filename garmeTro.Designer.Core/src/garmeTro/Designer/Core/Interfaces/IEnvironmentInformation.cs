namespace garmeTro.Designer.Core.Interfaces
{
    /// <summary>
    ///     A service to obtain the environment the designer is running in.
    /// </summary>
    public interface IEnvironmentInformation
    {
        /// <summary>
        ///     Obtain the path of the folder where the designer executable is located.
        /// </summary>
        string ApplicationFolder { get; }

        /// <summary>
        ///     Obtain the path of the LocalAppdata folder, which should be used to store files on a per-user basis.
        /// </summary>
        string LocalAppdataFolder { get; }
    }
}

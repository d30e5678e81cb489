namespace App2
{
    using System.Collections.Generic;

    using Cirrious.CrossCore;
    using Cirrious.MvvmCross.Plugins.JsonLocalisation;

    using garmeTro.Core.Services;

    /// <summary>
    ///     The localised text provider builder.
    /// </summary>
    public class LocalisedTextProviderBuilder : MvxTextProviderBuilder, IMvxTextProviderBuilder
    {
        /// <summary>
        ///     The _file system service.
        /// </summary>
        private IFileSystemService _fileSystemService;

        /// <summary>
        ///     Initializes a new instance of the <see cref="LocalisedTextProviderBuilder" /> class. 
        /// </summary>
        public LocalisedTextProviderBuilder()
            : base(EmbeddedStrings.GetString(923), EmbeddedStrings.GetString(877))
        {
        }

        #region Properties

        /// <summary>
        ///     Gets the resource files.
        /// </summary>
        protected override IDictionary<string, string> ResourceFiles
        {
            // A new dictionary is built on each read with a single entry whose key and value are
            // the same name.
            get
            {
                var result = new Dictionary<string, string>();
                result[EmbeddedStrings.GetString(864)] = EmbeddedStrings.GetString(864);
                return result;
            }
        }

        #endregion

        /// <summary>
        ///     The file system service.
        /// </summary>
        protected IFileSystemService FileSystem
        {
            get
            {
                // Resolved on first use rather than in the constructor, so the builder can be
                // created before the file system service is registered with the container.
                if (this._fileSystemService == null)
                {
                    this._fileSystemService = Mvx.Resolve<IFileSystemService>();
                }

                return this._fileSystemService;
            }
        }

        /// <summary>
        ///     The get resource file path.
        /// </summary>
        /// <param name="whichLocalisationFolder">
        ///     The which localisation folder.
        /// </param>
        /// <param name="whichFile">
        ///     The which file.
        /// </param>
        /// <returns>
        ///     The <see cref="string" />.
        /// </returns>
        protected override string GetResourceFilePath(string whichLocalisationFolder, string whichFile)
        {
            var defaultPath = base.GetResourceFilePath(whichLocalisationFolder, whichFile);
            // When the localised file for the requested folder is missing, a fixed fallback path
            // is returned; the requested file name plays no part in it, so every missing file
            // leads to the same file.
            if (!this.FileSystem.Exists(defaultPath))
            {
                return this.FileSystem.PathCombine(EmbeddedStrings.GetString(877), EmbeddedStrings.GetString(900));
            }

            return defaultPath;
        }
    }
}

/*
 * Rebases the file paths stored in two XML files onto an application folder, and writes the second
 * file back when it changed. UpdateDefaultPaths derives both file locations from
 * IEnvironmentInformation and passes them to UpdatePaths. UpdatePaths reads the first file as a
 * template. It then either inserts the template entry into the second file or rewrites the path
 * elements of the matching entry. Finally it replaces the second file on disk and calls the
 * OnSaved hook.
 */
using Cirrious.CrossCore;
using garmeTro.Core.Services;
using garmeTro.Designer.Core.Interfaces;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace App2
{
	public class ProjectPathUpdater : IConfigurator
    {
		readonly IFileSystemService _fileSystem;
        readonly IEnvironmentInformation _environmentInformation;

        /// <summary>
        /// Both dependencies are required; a null argument throws ArgumentNullException with a
        /// parameter name looked up from EmbeddedStrings.
        /// </summary>
        public ProjectPathUpdater(IFileSystemService fileSystem, IEnvironmentInformation environmentInformation)
        {
            if (fileSystem == null)
            {
                throw new System.ArgumentNullException(EmbeddedStrings.GetString(372));
            }

            if (environmentInformation == null)
            {
                throw new System.ArgumentNullException(EmbeddedStrings.GetString(393));
            }

            _fileSystem = fileSystem;
            _environmentInformation = environmentInformation;
        }

        public bool UpdateDefaultPaths()
        {
			// The first file sits directly in the application folder, while the second lies two
			// path segments below the local application data folder.
			var appFilesFolder = _fileSystem.PathCombine(_environmentInformation.ApplicationFolder, EmbeddedStrings.GetString(1));

			var appUserFilesFolder = _fileSystem.PathCombine(_environmentInformation.LocalAppdataFolder, EmbeddedStrings.GetString(42), EmbeddedStrings.GetString(57));

            return UpdatePaths(_environmentInformation.ApplicationFolder, appFilesFolder, appUserFilesFolder);
        }

        /// <summary>
        /// Despite the parameter names, the second and third arguments are file paths; if either
        /// file is missing, the method returns false without reading or writing anything.
        /// </summary>
        public bool UpdatePaths(string defaultApplicationFolder, string defaultApplicationFilesFolder, string defaultApplicationUserFilesFolder)
        {
            if (!_fileSystem.FileExists(defaultApplicationFilesFolder))
            {
                return false;
            }

            if (!_fileSystem.FileExists(defaultApplicationUserFilesFolder))
            {
                return false;
			}

			string defaultApplicationFilesFolderData = _fileSystem.ReadAllText(defaultApplicationFilesFolder);

            XDocument defaultApplicationFilesContent = XDocument.Parse(defaultApplicationFilesFolderData);

			// First throws InvalidOperationException when a needed element is missing, so a
			// malformed template aborts the call before the second file is touched.
			var defaultRoot = defaultApplicationFilesContent.Descendants().First(x => x.Name.LocalName == EmbeddedStrings.GetString(106));

			// The template's two path values are combined with the application folder; they only
			// take effect if the template entry is inserted below, because the first file is never
			// saved.
			var filesPaths = defaultRoot.Elements().Where(x => x.Name.LocalName == EmbeddedStrings.GetString(139)).First();
            filesPaths.Value = _fileSystem.PathCombine(defaultApplicationFolder, filesPaths.Value);

			var userFilesPaths = defaultRoot.Elements().Where(x => x.Name.LocalName == EmbeddedStrings.GetString(180)).First();
			userFilesPaths.Value = _fileSystem.PathCombine(defaultApplicationFolder, userFilesPaths.Value);

			string userStoredData = _fileSystem.ReadAllText(defaultApplicationUserFilesFolder);

            XDocument userStored = XDocument.Parse(userStoredData);

            bool modified = false;

            var userStoredFiles = userStored.Descendants().Where(x => x.Name.LocalName == EmbeddedStrings.GetString(106));

            // An existing entry is recognised by a child element holding a specific value, and
            // only the first such entry among the matching descendants is used.
            var userStoredScreens = userStoredFiles.FirstOrDefault(x => x.Elements().Any(y => y.Name.LocalName == EmbeddedStrings.GetString(254) && y.Value == EmbeddedStrings.GetString(277)));
            if (userStoredScreens == null)
            {
                // With no matching entry, the rebased template element is appended under the first
                // element with the other looked-up name; this always counts as a change.
                userStored.Descendants().First(x => x.Name.LocalName == EmbeddedStrings.GetString(217)).Add(defaultRoot);
                modified = true;
            }
            else
            {
                var elementFiles = userStoredScreens.Elements().Where(x => x.Name.LocalName == EmbeddedStrings.GetString(139)).First();
                // Only the file name part of the stored value is kept and re-rooted under the
                // application folder: a name of x.xml and a folder of D:\App give
                // PathCombine(D:\App, x.xml). An empty name leaves the value as it is.
                string filename = _fileSystem.GetFilename(elementFiles.Value);
                if (!string.IsNullOrEmpty(filename))
                {
                    string fillePath = _fileSystem.PathCombine(defaultApplicationFolder, filename);
                    // Comparing before assigning keeps modified false when the path is already
                    // current, so an unchanged file is not rewritten.
                    if (elementFiles.Value != fillePath)
                    {
                        elementFiles.Value = fillePath;
                        modified = true;
                    }
                }

                var elementPath = userStoredScreens.Elements().Where(x => x.Name.LocalName == EmbeddedStrings.GetString(180)).First();
                string elementPathFilename = _fileSystem.GetFilename(elementPath.Value);
                if (!string.IsNullOrEmpty(elementPathFilename))
                {
                    string pathFile = _fileSystem.PathCombine(defaultApplicationFolder, elementPathFilename);
                    if (elementPath.Value != pathFile)
                    {
                        elementPath.Value = pathFile;
                        modified = true;
                    }
                }
            }

            if (modified)
            {
				// Deleting first means the stream writes a fresh file rather than writing over the
				// old content.
				_fileSystem.DeleteFile(defaultApplicationUserFilesFolder);
				
                var stream = _fileSystem.OpenWrite(defaultApplicationUserFilesFolder);
                try
                {
                    userStored.Save(stream);
                    // OnSaved runs after Save while the stream is still open, so an override can
                    // use the stream before the finally block disposes it.
                    this.OnSaved(stream);                    
                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Dispose();
                    }
                }
            }
            // Returns true only when the second file was rewritten.
            return modified;
		}

		/// <summary>
		/// An empty hook for subclasses; it is not called when nothing changed.
		/// </summary>
		protected virtual void OnSaved(Stream data)
		{

		}
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using garmeTro.Core.Services;

namespace garmeTro.Platform.Win
{
    /// <summary>
    /// Describes a service for accessing files and directories in an OS independent way
    /// </summary>
    public partial class FileSystemService : IFileSystemService
    {
        private const string ICLFOLDER = "checklists";
        private const string INSPFOLDER = "inspections";
        private const long BufferSize = 1024;

        private string _privateDataFolderPath = null;
        private string _inspectionsFolder = null;
        private string localApplicationDataFolder;

      

        #region IFileStore implementation
        public string GetDirectoryName(string path)
        {
            return Path.GetDirectoryName(path);
        }

        public string GetFileName(string path)
        {
            return Path.GetFileName(path);
        }

        public string GetFileExtension(string path)
        {
            return Path.GetExtension(path);
        }

        public Stream OpenRead(string path)
        {
            var fullPath = FullPath(path);
            return File.OpenRead(fullPath);
        }

        public bool DirectoryExists(string path)
        {
            var fullPath = FullPath(path);
            return Directory.Exists(fullPath);
        }
        #endregion
        #region IFileSistemService implementation
        /// <summary>
        /// Retruns the full path of the targeted directory (commonly visible to the current user)
        /// the directory will be physically created if it does not exists
        /// </summary>
        public string PrivateDataFolder
        {
            get
            {
                // The path is resolved once and cached. Folders removed later are not recreated by
                // this property.
                if (this._privateDataFolderPath == null)
                    EnsurePrivateDataFolder();

                return this._privateDataFolderPath;
            }
        }

        /// <summary>
        /// Ensures the checklists folder exists inside the user's personal folder
        /// </summary>
        /// <returns>General data folder path</returns>
        public string EnsurePrivateDataFolder()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var fullName = this.PathCombine(folder, ICLFOLDER);
            if (!FolderExists(fullName))
                EnsureFolderExists(fullName);
            this._privateDataFolderPath = fullName;
            return this._privateDataFolderPath;
        }
        /// <summary>
        /// Retruns the folder path for the archive where documents will be loaded
        /// the directory will be physically created if it does not exists
        /// </summary>
        public string InspectionsFolder
        {
            get
            {
                // This is cached like PrivateDataFolder, so the folder is created only on first
                // access.
                if (string.IsNullOrEmpty(_inspectionsFolder))
                    _inspectionsFolder = EnsureInspectionsFolder();

                return _inspectionsFolder;
            }
        }

        /// <summary>
        /// Ensures the inspections folder exists inside the user's personal folder
        /// </summary>
        /// <returns>document  folder path</returns>
        private string EnsureInspectionsFolder()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var fullName = this.PathCombine(folder, INSPFOLDER);
            if (!FolderExists(fullName))
                EnsureFolderExists(fullName);

            _inspectionsFolder = fullName;
            return _inspectionsFolder;
        }
        /// <summary>
        /// Converts the specified file path to its full representation in the current file system
        /// </summary>
        public string GetFullPath(string path)
        {
            return Path.GetFullPath(path);
        }

        /// <summary>
        /// Splits a relative path into subparts using the file system's path splitting convention.
        /// For example in Windows something like 'foo\bar.txt' will be split into an array containing {'foo','bar.txt'}
        /// </summary>
        public IEnumerable<string> PathSplit(string relativeTargetPath)
        {
            // Null or empty input gives an empty sequence. Only the platform separator is used, so
            // "/" inside a Windows path is not split.
            if (string.IsNullOrEmpty(relativeTargetPath)) return new string[]{};
            
            return relativeTargetPath.Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Composes multiple subparts of a path to create a valid full path for the file system
        /// </summary>
        public string PathCombine(params string[] pathParts)
        {
            return Path.Combine(pathParts);
        }

        /// <summary>
        /// Writes a file reading its contents from another stream. When this method finishes the file is
        /// created containing a copy of all data gathered from the reading stream
        /// </summary>
        public void WriteFile(string path, System.IO.Stream fileStream)
        {
            this.WriteFile(path, (targetStream) => CopyStream(fileStream, targetStream));
        }

        /// <summary>
        /// Opens a file for write access using the specified stream sublass.
        /// Remember to dispose the returned stream!
        /// </summary>
        public System.IO.Stream OpenWrite(string path)
        {
            return File.OpenWrite(path);
        }
        #endregion

        #region IFileService implementation
        public string LocalApplicationDataFolder
        {
            get
            {
                if (string.IsNullOrEmpty(localApplicationDataFolder))
                    localApplicationDataFolder = GetLocalApplicationDataFolder();
                return localApplicationDataFolder;
            }
        }

        public bool Exists(string filePath)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(filePath))
            result = File.Exists(filePath);
            return result;
        }
        
        /// <summary>
        /// Relative paths resolve against the process working directory rather than any app folder.
        /// </summary>
        protected override string FullPath(string path)
        {
            return Path.GetFullPath(path);
        }

        public void CreateDirectory(string directoryPath)
        {
            Directory.CreateDirectory(directoryPath);
        }

        public void DeleteDirectory(string directoryPath)
        {
            // This is a recursive delete that removes everything below directoryPath.
            Directory.Delete(directoryPath, true);
        }

        public void Delete(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            File.Delete(filePath);
        }

        public string ReadAllText(string filePath)
        {
            using (var stream = File.OpenRead(filePath))
            {
                var reader = new StreamReader(stream);
                return reader.ReadToEnd();
            }
        }

        public string ReadAllText(string filePath, Encoding encoding)
        {
            return File.ReadAllText(filePath, encoding);
        }

        public byte[] ReadAllBytes(string filePath)
        {
            return File.ReadAllBytes(filePath);
        }

        public void WriteAllText(string filePath, string value)
        {
            File.WriteAllText(filePath, value);
        }

        /// <summary>
        /// Path.ChangeExtension with an empty extension leaves a trailing dot, as in "a.txt"
        /// becoming "a.", so the dot is trimmed to give "a".
        /// </summary>
        public string ChangeExtension(string filePath, string extension)
        {
            var newpath = Path.ChangeExtension(filePath, extension);
            if (string.IsNullOrEmpty(extension)) newpath = newpath.TrimEnd(new [] { '.' });
            return newpath;
        }
        #endregion

        private static void CopyStream(System.IO.Stream inputStream, System.IO.Stream outputStream)
        {
            long bufferSize = BufferSize;

            var buffer = new byte[bufferSize];
            int bytesRead = 0;
            long bytesWritten = 0;
            while ((bytesRead = inputStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                outputStream.Write(buffer, 0, bytesRead);
                bytesWritten += bufferSize;
            }
        }

        /// <summary>
        /// Returns the folder of the executing assembly, not the user's AppData.
        /// </summary>
        private static string GetLocalApplicationDataFolder()
        {
            FileInfo fi = new FileInfo(Assembly.GetExecutingAssembly().Location);
            return fi.DirectoryName;
        }
    }
}

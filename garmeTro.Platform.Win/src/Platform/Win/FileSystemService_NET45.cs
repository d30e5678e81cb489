/*
 * Windows-only parts of the file system service: a temporary folder chosen differently for ASP.NET
 * and other processes, Latin-1 line reading, file existence and name lookups, byte writing and a
 * recursive folder copy.
 */
using System;
using System.IO;
using System.Web;
using System.Runtime.InteropServices;
using Cirrious.MvvmCross.Plugins.File;

namespace garmeTro.Platform.Win
{
    public partial class FileSystemService : MvxFileStore
    { 
        public string GetTemporaryFolder()
        {
            return GetTemporaryFolder(false);
        }

        /// <summary>
        /// Under ASP.NET the folder is the framework's "Temporary ASP.NET Files" folder, found two
        /// levels above the runtime directory. Otherwise it is the LocalApplicationData Temp\garmeTro
        /// folder. With isUnique a new GUID subfolder is appended, which this method does not
        /// create.
        /// </summary>
        public string GetTemporaryFolder(bool isUnique)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Temp", "garmeTro");
            if (HttpContext.Current != null)
            {
                // Example: a runtime directory "R\Framework64\vN\" with "..\.." appended resolves
                // to "R", and the next line rebuilds "R\Framework64\vN\Temporary ASP.NET Files"
                // from the bitness and runtime version.
                string root = Path.GetFullPath(Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), @"..\.."));
                path = root + (Environment.Is64BitProcess ? @"\Framework64\" : @"\Framework\") + RuntimeEnvironment.GetSystemVersion() + @"\Temporary ASP.NET Files";
            }
            return isUnique ? Path.Combine(path, Guid.NewGuid().ToString()) : path;
        }

        public string[] ReadLines(string filePath)
        {
            // ISO-8859-1 maps every byte to one character, so any file reads without decoding
            // errors.
            return System.IO.File.ReadAllLines(filePath, System.Text.Encoding.GetEncoding("iso-8859-1"));
        }

        public bool FileExists(string filename)
        {
            // FileInfo.Exists is false for a directory, so only files count.
            return new FileInfo(filename).Exists;
        }

        public string GetFilename(string filename)
        {
            return new FileInfo(filename).Name;
        }

        public void WriteBytes(string filePath, byte[] value)
        {
            System.IO.File.WriteAllBytes(filePath, value);
        }
        

        /// <summary>
        /// Files are copied before subfolders, and each copy refuses to overwrite, so an existing
        /// file with the same name in the destination raises IOException and stops the copy.
        /// </summary>
        public void CopyDirectory(string sourceDirName, string destDirName, bool copySubDirs = true)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }
            FileInfo[] files = dir.GetFiles();

            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                file.CopyTo(temppath, false);
            }

            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    CopyDirectory(subdir.FullName, temppath, copySubDirs);
                }
            }

        }
    }
}

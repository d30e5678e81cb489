/*
 * Extends the MvvmCross IMvxFileStore with path-part helpers, a read stream, a directory check,
 * and directory copying whose subfolder copy defaults to on.
 */
using System.IO;

using Cirrious.MvvmCross.Plugins.File;

namespace garmeTro.Core.Interfaces
{
    public interface IFileStore :  IMvxFileStore
    {
        string GetDirectoryName(string path);

        string GetFileName(string path);

        string GetFileExtension(string path);

        Stream OpenRead(string path);

        bool DirectoryExists(string path);

        void CopyDirectory(string sourceDirName, string destDirName, bool copySubDirs = true);
    }
}

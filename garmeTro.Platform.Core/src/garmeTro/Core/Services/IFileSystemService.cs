/*
 * File-system contract that combines two file-store interfaces and adds directory, text, byte and
 * path helpers. WorkbookAccess uses GetTemporaryFolder(true), PathSplit, PathCombine,
 * CreateDirectory, FileExists and WriteFile from here to place workbook files under a temporary
 * folder. FolderExists, DeleteFolder, DeleteFile and OpenRead come through the inherited
 * interfaces.
 */
using System.IO;
using Cirrious.MvvmCross.Plugins.File;

namespace garmeTro.Core.Services
{
    public interface IFileSystemService : garmeTro.Core.Interfaces.IFileStore, IMvxFileStore
    {
        string LocalApplicationDataFolder { get; }

        void CreateDirectory(string directoryPath);
        void DeleteDirectory(string directoryPath);
        void Delete(string filePath);

        string ReadAllText(string filePath);
        string ReadAllText(string filePath, System.Text.Encoding encoding);
        byte[] ReadAllBytes(string filePath);
        string[] ReadLines(string filePath);

        void WriteAllText(string filePath, string value);
        void WriteBytes(string filePath, byte[] value);

        string ChangeExtension(string filePath, string extension);

        string GetTemporaryFolder();
        string GetTemporaryFolder(bool isUnique);
        bool FileExists(string filename);

        string GetFilename(string fullPath);
        string GetFullPath(string path);
        System.Collections.Generic.IEnumerable<string> PathSplit(string relativeTargetPath);
        string PathCombine(params string[] pathParts);
        void WriteFile(string path, Stream fileStream);
        Stream OpenWrite(string path);
    }

}

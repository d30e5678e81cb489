/*
 * Contract for archive work on files and streams: extracting a whole archive to a folder from
 * either a stream or a path, each returning a list of strings; compressing a folder, optionally
 * with exclusions; checking a password against archive data; adding one or many files, optionally
 * under a folder inside the archive; and reading a single entry back as bytes or as text.
 */
using System.Collections.Generic;
using System.IO;

namespace garmeTro.Core.Interfaces
{
    public interface IFileCompressionService
    {
        IList<string> ExtractToFolder(Stream data, string outputPath);

        IList<string> ExtractToFolder(string archivePath, string extractedFolderPath);

        void CompressFolder(string zipFileName, string sourceFolder);

        void CompressFolder(string zipFileName, string sourceFolder, params string[] exclusion);

        bool CkeckPassword(string password, System.IO.Stream data);

        void AddToArchive(string archivePath, string filePath);

        void AddToArchive(string archivePath, string filePath, string folderInArchive);

        void AddToArchive(string archivePath, IEnumerable<string> filePaths);

        void AddToArchive(string archivePath, IEnumerable<string> filePaths, string folderInArchive);

        byte[] ExtractSingleFile(string archivePath, string archiveRelativeFilePath);

        string ExtractSingleTextFile(string archivePath, string archiveRelativeFilePath);
    }
}

/*
 * Reads and writes zip archives with SharpZipLib. Extraction and single-entry reads go through the
 * injected file system service, while folder compression walks the disk directly with System.IO.
 * Extraction streams entries in archive order, stops with InvalidDataException at the first entry
 * whose path resolves outside the target folder, and returns only the bare names of the files it
 * wrote. Folder compression stores paths relative to the source root with '/' separators. Adding
 * files updates an existing archive, and single files are found by exact entry name and buffered
 * in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using garmeTro.Core.Interfaces;

namespace garmeTro.Core.Services
{
    public class ZipFileCompressionService : IFileCompressionService
    {
        /// <summary>
        /// Chunk size in bytes for CopyStreamToStream; extracted entries are copied 1024 bytes at a
        /// time.
        /// </summary>
        private const long BufferSize = 1024;
        /// <summary>
        /// Extraction, archive opening for single-file reads and entry naming in AddToArchive use
        /// this service; CompressFolder and its helpers call System.IO directly instead.
        /// </summary>
        private IFileSystemService _fileStore;

       public ZipFileCompressionService(IFileSystemService fileStore)
        {
            _fileStore = fileStore;
        }

        /// <summary>
        /// The list holds file names without their folders, so entries "a/x.txt" and "b/x.txt" both
        /// add "x.txt".
        /// </summary>
        public IList<string> ExtractToFolder(Stream data, string outputPath)
        {
            IList<string> extractedFiles = new List<string>();
            using (var s = new ZipInputStream(data))
            {
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    // The output folder is created only once a first entry is read, so an empty
                    // archive passed to this overload creates nothing.
                    if (!_fileStore.FolderExists(outputPath))
                        _fileStore.CreateDirectory(outputPath);

                    // Each entry is checked before anything is written for it. With output
                    // "C:\out", an entry "..\evil.txt" resolves to "C:\evil.txt", which does not
                    // start with "C:\out\", so extraction stops here; files from earlier entries
                    // stay on disk.
                    if (!IsInsideFolder(outputPath, theEntry.Name))
                        throw new InvalidDataException("Archive entry points outside the extraction folder: " + theEntry.Name);

                    var directoryName = _fileStore.GetDirectoryName(theEntry.Name);
                    var fileName = _fileStore.GetFileName(theEntry.Name);
                    
                    // A directory entry such as "docs/" yields directory "docs" and an empty file
                    // name, so its folder is created and nothing is written. A top-level entry
                    // "a.txt" has an empty directory name and skips this step.
                    if (directoryName.Length > 0)
                        _fileStore.EnsureFolderExists(_fileStore.PathCombine(outputPath, directoryName));

                    if (fileName != string.Empty)
                    {
                        var extractedFilePath = _fileStore.PathCombine(outputPath, theEntry.Name);
                        // The callback reads from the zip stream, which yields only the current
                        // entry's bytes and then reports end of data, so each file receives
                        // exactly one entry.
                        _fileStore.WriteFile(extractedFilePath, fs => CopyStreamToStream(s, fs));
                        extractedFiles.Add(fileName);
                    }
                }
            }
            return extractedFiles;
        }

        public IList<string> ExtractToFolder(string archivePath, string extractedFolderPath)
        {
            // Creating the folder here means it exists even when the archive has no entries.
            if (!_fileStore.FolderExists(extractedFolderPath)) _fileStore.CreateDirectory(extractedFolderPath);
            using (var fs = _fileStore.OpenRead(archivePath))
            {
                return ExtractToFolder(fs, extractedFolderPath);
            }            
        }

        /// <summary>
        /// Only the first entry is checked. An encrypted entry is read whole with the password, so
        /// a wrong one fails on the header byte, the data or the CRC. Otherwise, as for an empty
        /// archive, the result is true only when no password was given.
        /// </summary>
        public bool CkeckPassword(string password, Stream data)
        {
            using (var s = new ZipInputStream(data))
            {
                s.Password = password;
                ZipEntry theEntry = s.GetNextEntry();
                if (theEntry != null && theEntry.IsCrypted)
                {
                    try
                    {
                        s.CopyTo(Stream.Null);
                        return true;
                    }
                    catch (SharpZipBaseException)
                    {
                        return false;
                    }
                }
                return (password == null);
            }
            
        }

        public void CompressFolder(string targetFilePath, string sourceFolderPath)
        {
            CompressFolder(targetFilePath, sourceFolderPath, new string[]{});
        }

        /// <summary>
        /// Exclusions are compared with Path.GetExtension, which includes the dot, using exact
        /// ordinal equality: ".log" skips "a.log" but not "a.LOG", and "log" skips nothing.
        /// </summary>
        public void CompressFolder(string targetFilePath, string sourceFolderPath, params string[] exclusions)
        {
            // File.Create truncates a longer file already at the target. The using block closes the
            // file when compression throws.
            using (var fsOut = File.Create(targetFilePath))
            {
                var zStream = new ZipOutputStream(fsOut);
                // Level 9 is the strongest deflate compression.
                zStream.SetLevel(9);            
                CompressFolderInternal(sourceFolderPath, sourceFolderPath, zStream, exclusions);
                // With ownership set, closing the zip stream also closes fsOut; Finish first
                // writes the archive's central directory.
                zStream.IsStreamOwner = true;
                zStream.Finish();
                zStream.Close();
            }
        }

        /// <summary>
        /// Subfolders are handled before the current folder's own entries, so the deepest folders
        /// come first. For root R holding R\a\b.txt and R\c.txt the entries are "a/", "a/b.txt",
        /// "c.txt"; the root gets no directory entry.
        /// </summary>
        public static void CompressFolderInternal(string rootFolder, string currentFolder, ZipOutputStream zStream, string[] exclusions)
        {
            string[] subFolders = Directory.GetDirectories(currentFolder);
            foreach (string folder in subFolders)
            {
                CompressFolderInternal(rootFolder, folder, zStream, exclusions);
            }

            // Example: root "C:\src" and current "C:\src\a\b" give "\a\b", then "a\b", "a/b", and
            // finally "a/b/". For the root itself the result is just "/", which the length test
            // below treats as no folder.
            string relativePath = currentFolder.Substring(rootFolder.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/') + "/";
            if (relativePath.Length > 1)
            {
                ZipEntry dirEntry = new ZipEntry(relativePath);
                dirEntry.DateTime = DateTime.Now;
                zStream.PutNextEntry(dirEntry);
            }
            var files = Directory.GetFiles(currentFolder).Where(f => exclusions.All(exc => exc != Path.GetExtension(f)));
            foreach (string file in files)
            {                
                AddFileToZip(zStream, relativePath, file);
            }
            
        }

        private static void AddFileToZip(ZipOutputStream zStream, string relativePath, string file)
        {
            byte[] buffer = new byte[4096];

            // The lone "/" of the root is dropped, so a root file is stored as "c.txt" rather than
            // "/c.txt".
            string fileRelativePath = (relativePath.Length > 1 ? relativePath : string.Empty) + Path.GetFileName(file);
            ZipEntry entry = new ZipEntry(fileRelativePath);
            // Entries are stamped with the time of compression, not the source file's own time.
            entry.DateTime = DateTime.Now;
            zStream.PutNextEntry(entry);

            using (FileStream fs = File.OpenRead(file))
            {
                int sourceBytes;
                do
                {
                    sourceBytes = fs.Read(buffer, 0, buffer.Length);
                    zStream.Write(buffer, 0, sourceBytes);
                } while (sourceBytes > 0);
            }
        }

        /// <summary>
        /// Both paths are made absolute and compared case-insensitively. The trailing separator
        /// keeps a sibling such as "C:\out2\x" from matching the root "C:\out". The second test
        /// accepts a path that resolves to the folder itself, as for an entry named ".". An empty
        /// or null folder means the current directory.
        /// </summary>
        private static bool IsInsideFolder(string folder, string relativePath)
        {
            var separator = Path.DirectorySeparatorChar.ToString();
            var root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            var rootWithSeparator = root.EndsWith(separator) ? root : root + separator;
            var fullPath = Path.GetFullPath(Path.Combine(rootWithSeparator, relativePath));
            return fullPath.StartsWith(rootWithSeparator, StringComparison.OrdinalIgnoreCase)
                || string.Equals(fullPath.TrimEnd(Path.DirectorySeparatorChar), rootWithSeparator.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);
        }

        private static void CopyStreamToStream(Stream inputStream, Stream outputStream)
        {
            // Zip entry streams may not know their length (sizes written after the data), so the
            // buffer has a fixed size.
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

        public void AddToArchive(string archivePath, IEnumerable<string> filePaths)
        {
            AddToArchive(archivePath, filePaths, string.Empty);
        }

        /// <summary>
        /// The archive must already exist; BeginUpdate and CommitUpdate apply all additions
        /// together. Each file keeps only its own name, placed under folderInArchive, so source
        /// folders are not reproduced.
        /// </summary>
        public void AddToArchive(string archivePath, IEnumerable<string> filePaths, string folderInArchive)
        {           
            using (var zf = new ZipFile(archivePath))
            {
                zf.BeginUpdate();
                // A null folder becomes empty, so PathCombine yields the bare file name.
                if (string.IsNullOrEmpty(folderInArchive)) folderInArchive = string.Empty;
                
                foreach (var filePath in filePaths)
                {
                    zf.Add(filePath, _fileStore.PathCombine(folderInArchive, _fileStore.GetFileName(filePath)));
                }

                zf.CommitUpdate();
                zf.Close();
            }
        }        

        public void AddToArchive(string archivePath, string filePath)
        {
            AddToArchive(archivePath, filePath, string.Empty);
        }

        public void AddToArchive(string archivePath, string filePath, string folderInArchive)
        {
            AddToArchive(archivePath, new [] { filePath }, folderInArchive);
        }

        /// <summary>
        /// Returns null when no file entry has the requested name.
        /// </summary>
        public byte[] ExtractSingleFile(string archivePath, string archiveRelativeFilePath)
        {
            using (var extractedFileStream = ExtractSingleFileInternal(archivePath, archiveRelativeFilePath))
            {
                if (extractedFileStream != null)
                {
                    return extractedFileStream.ToArray();
                }
            }
            return null;
        }

        public string ExtractSingleTextFile(string archivePath, string archiveRelativeFilePath)
        {
            using (var extractedFileStream = ExtractSingleFileInternal(archivePath, archiveRelativeFilePath))
            {
                if (extractedFileStream != null)
                {
                    // StreamReader decodes as UTF-8 unless the data begins with a byte order mark
                    // naming another encoding.
                    using (var reader = new StreamReader(extractedFileStream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
            return null;
        }

        private MemoryStream ExtractSingleFileInternal(string archivePath, string archiveRelativeFilePath)
        {
            if (archiveRelativeFilePath == null) throw new ArgumentNullException("archiveRelativeFilePath");
            // Zip entry names use '/', so "\docs\a.txt" becomes "docs/a.txt" before the
            // comparison, which is exact and case-sensitive.
            var normalizedFilePath = archiveRelativeFilePath.TrimStart('/', '\\').Replace('\\', '/');


            using (var fileStream = _fileStore.OpenRead(archivePath))
            using (var zipFile = new ZipFile(fileStream))
            {
                foreach (ZipEntry zipEntry in zipFile)
                {
                    // Directory entries are skipped, so asking for a folder name returns null.
                    if (zipEntry.IsDirectory) continue;
                    if (zipEntry.Name == normalizedFilePath)
                    {
                        using (var zipStream = zipFile.GetInputStream(zipEntry))
                        {
                            var buffer = new byte[4096];
                            // The memory stream outlives the archive and is returned to the
                            // caller, who disposes it.
                            var memoryStream = new MemoryStream();

                            StreamUtils.Copy(zipStream, memoryStream, buffer);
                            // Rewinding is needed for the StreamReader in ExtractSingleTextFile,
                            // which reads from the current position; ToArray does not depend on
                            // it.
                            memoryStream.Seek(0, SeekOrigin.Begin);
                            return memoryStream;
                        }
                    }
                }
            }
            return null;
        }
    }
}

using System.Collections.Generic;

namespace App2
{
    public interface LicenseService
    {
        /// <summary>
        /// Try pattern: the bool reports success and files carries the result.
        /// </summary>
        bool TryGetFiles(out IEnumerable<string> files);
        bool TryGetFilesIn(string folder, out IEnumerable<string> files);
        string FormatPath(string path);
        int FileCount { get; }
        int FolderCount { get; }
        int TotalSize { get; }
    }
}

// Stand-in for MvvmCross 3's File plugin (Cirrious.MvvmCross.Plugins.File): the file store
// interface and its desktop base class, working on the local file system.
using System;
using System.IO;

namespace Cirrious.MvvmCross.Plugins.File
{
    public interface IMvxFileStore
    {
        bool Exists(string path);
        bool FolderExists(string folderPath);
        void EnsureFolderExists(string folderPath);
        void DeleteFile(string path);
        void DeleteFolder(string folderPath, bool recursive);
        void WriteFile(string path, Action<Stream> writeMethod);
    }

    public abstract class MvxFileStore : IMvxFileStore
    {
        public virtual bool Exists(string path)
        {
            return System.IO.File.Exists(FullPath(path));
        }

        public bool FolderExists(string folderPath)
        {
            return Directory.Exists(FullPath(folderPath));
        }

        public void EnsureFolderExists(string folderPath)
        {
            Directory.CreateDirectory(FullPath(folderPath));
        }

        public void DeleteFile(string path)
        {
            System.IO.File.Delete(FullPath(path));
        }

        public void DeleteFolder(string folderPath, bool recursive)
        {
            Directory.Delete(FullPath(folderPath), recursive);
        }

        public void WriteFile(string path, Action<Stream> writeMethod)
        {
            using (var stream = System.IO.File.Create(FullPath(path)))
                writeMethod(stream);
        }

        protected abstract string FullPath(string path);
    }
}

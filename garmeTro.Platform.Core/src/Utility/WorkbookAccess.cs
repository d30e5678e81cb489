/*
 * Wraps one SopSetup as an IWorkbookAccess. Forms and observations are kept in the model's lists,
 * the model's dirty state is relayed as IsDirtyChanged, and removals publish messenger notices.
 * Attached files live in a temporary folder: every file call first runs EnsureTempFolder, which
 * creates that folder on demand and, when CurrentFilePath names an existing file, extracts it
 * there with the compression service. CurrentFilePath must be set before the first file call,
 * because extraction happens only when the folder is created. Close deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using Cirrious.MvvmCross.Plugins.Messenger;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Interfaces;
using garmeTro.Core.Services;
using garmeTro.Platform.Core.Interfaces;
using garmeTro.Platform.Core.Messages;
using garmeTro.Core;

namespace garmeTro.Platform.Core.Utility
{
    public class WorkbookAccess : IWorkbookAccess
    {
        private readonly IMvxMessenger _messenger;
        private readonly IFileSystemService _fileSystemService;
        private readonly IFileCompressionService _compressionService;
        private SopSetup _model;

        public event Action<object, DirtyChangedEventArgs> IsDirtyChanged;

        /// <summary>
        /// A null setup throws ArgumentNullException, while the three services are stored without
        /// checks. Assigning Model through its setter subscribes to the model and attaches its
        /// handlers.
        /// </summary>
        public WorkbookAccess(SopSetup setup, IMvxMessenger messenger, IFileSystemService fileSystemService, IFileCompressionService compressionService)
        {
            if (setup == null)
                throw new ArgumentNullException("setup");

            _messenger = messenger;
            _fileSystemService = fileSystemService;
            _compressionService = compressionService;
            
            Model = setup;
        }

        public SopSetup Model
        {
            get { return _model; }
            // Assigning the same instance again returns early, so handlers are not subscribed or
            // attached twice. The previous model is unsubscribed before the swap, so its dirty
            // events stop reaching this wrapper.
            private set
            {
                if (ReferenceEquals(_model, value))
                    return;

                if(_model != null)
                    _model.DirtyChanged -= DirtyChanged;

                _model = value;
                
                if (_model != null)
                {
                    _model.DirtyChanged += DirtyChanged;
                    _model.AttachHandlers();
                }
            }
        }
        public bool IsNew { get; set; }

        public string CurrentFilePath { get; set; }
        public string TemporaryFolderPath { get; set; }

        /// <summary>
        /// Re-raises the model's DirtyChanged as IsDirtyChanged, with this wrapper as the sender
        /// and Model.IsDirty read at the moment the event is raised.
        /// </summary>
        private void DirtyChanged(object sender, EventArgs e)
        {
            if(IsDirtyChanged != null)
                IsDirtyChanged(this, new DirtyChangedEventArgs(Model, Model.IsDirty));
        }

        public void AddForm(Form form)
        {

            // An empty equipment type id is replaced with Constants.DEFAULT_EQUIPMENT_ID before
            // the form is added; a non-empty id is kept.
            if (form.EquipmentTypeId == Guid.Empty)
                form.EquipmentTypeId = Constants.DEFAULT_EQUIPMENT_ID;
            
            Model.AvailableForms.Add(form);
        }

        public void AddVob(Vob vob)
        {
            if (vob.EquipmentTypeId == Guid.Empty)
                vob.EquipmentTypeId = Constants.DEFAULT_EQUIPMENT_ID;
            Model.AvailableVobs.Add(vob);
        }

        public void RemoveVob(Vob vob)
        {
            Model.AvailableVobs.Remove(vob);

            // The notice is published after the removal attempt, whether or not the list contained
            // the observation.
            _messenger.Publish(new ObservationRemovedMesage(this, vob));
        }

        public void RemoveForm(Form form)
        {
            Model.AvailableForms.Remove(form);

            _messenger.Publish(new FormRemovedMesage(this, form));
        }

        public Form GetForm(Guid formId)
        {
            // Returns the first form with a matching id, or the default value when none matches.
            return Model.AvailableForms.FirstOrDefault(f => f.Id == formId);
        }

        public Vob GetObservation(Guid id)
        {
            return Model.AvailableVobs.FirstOrDefault(v => v.Id == id);
        }

        public System.Collections.Generic.IList<Vob> AvailableFindings
        {
            get { return Model.AvailableVobs; }
        }

        public void Close()
        {
            // TemporaryFolderPath stays set after the delete, so a later file call makes
            // EnsureTempFolder recreate the folder and extract CurrentFilePath again.
            if (!string.IsNullOrEmpty(TemporaryFolderPath))
            {
                if (_fileSystemService.FolderExists(TemporaryFolderPath))
                    _fileSystemService.DeleteFolder(TemporaryFolderPath, true);
            }
        }

        public Stream OpenFile(string relativeFilePath)
        {
            var filePath = GetFilePath(relativeFilePath);
            return _fileSystemService.OpenRead(filePath);
        }

        /// <summary>
        /// Resolves the path inside the temporary folder after EnsureTempFolder and throws
        /// FileNotFoundException when the file is absent; OpenFile fails the same way.
        /// </summary>
        public string GetFilePath(string relativeFilePath)
        {
            EnsureTempFolder();

            var filePath = _fileSystemService.PathCombine(TemporaryFolderPath,  relativeFilePath);

            if (_fileSystemService.FileExists(filePath))
                return filePath;
            else
                throw new FileNotFoundException(string.Format("File '{0}' could not be found", filePath));
        }

        public void AddFile(string sourceFilePath, string relativeTargetPath)
        {
            AddFile(sourceFilePath, relativeTargetPath, false);
        }

        public void AddFile(string sourceFilePath, string relativeTargetPath, bool overwrite)
        {
            // The source stream opened here is disposed after copying, while the stream overload
            // leaves disposing to its caller.
            using (var fs = _fileSystemService.OpenRead(sourceFilePath))
            {
                AddFile(fs, relativeTargetPath, overwrite);
            }
        }

        public void AddFile(Stream fileStream, string relativeTargetPath)
        {
            AddFile(fileStream, relativeTargetPath, false);
        }

        public void AddFile(Stream fileStream, string relativeTargetPath, bool overwrite)
        {
            EnsureTempFolder();
            // Every part except the last is a subfolder created on demand. If PathSplit yields
            // images, 2 and photo.jpg, the code creates images and images/2 under the temporary
            // folder and writes photo.jpg there; an empty split makes Last throw.
            var parts = _fileSystemService.PathSplit(relativeTargetPath).ToArray();

            var subfolders = parts.Take(parts.Length - 1);
            var filename = parts.Last();

            var folder = TemporaryFolderPath;

            foreach (var subfolder in subfolders)
            {
                folder = _fileSystemService.PathCombine(folder, subfolder);
                if(!_fileSystemService.FolderExists(folder))
                    _fileSystemService.CreateDirectory(folder);
            }

            var filePath = _fileSystemService.PathCombine(folder, filename);
            
            // An existing target is deleted first when overwrite is true; otherwise the call
            // throws InvalidOperationException and writes nothing.
            if (_fileSystemService.FileExists(filePath))
            {
                if (overwrite)
                    _fileSystemService.DeleteFile(filePath);
                else
                    throw new InvalidOperationException("the file already exists");
            }

            _fileSystemService.WriteFile(filePath, fileStream);
        }

        public void RemoveFile(string relativeFilePath)
        {
            EnsureTempFolder();
            var filePath = _fileSystemService.PathCombine(TemporaryFolderPath, relativeFilePath);

            // A missing file is ignored here, unlike in GetFilePath.
            if (_fileSystemService.FileExists(filePath))
                _fileSystemService.DeleteFile(filePath);
        }

        /// <summary>
        /// Picks a unique temporary folder the first time, then creates it if it is absent. The
        /// workbook archive is extracted only when the folder had to be created, so an existing
        /// folder's contents are reused as they are.
        /// </summary>
        private void EnsureTempFolder()
        {
            if(string.IsNullOrEmpty(TemporaryFolderPath))
                TemporaryFolderPath = _fileSystemService.GetTemporaryFolder(true);

            var tempFolderExists = _fileSystemService.FolderExists(TemporaryFolderPath);
            var currentFileExists = !string.IsNullOrEmpty(CurrentFilePath) && _fileSystemService.FileExists(CurrentFilePath);

            if (!tempFolderExists)
            {
                _fileSystemService.CreateDirectory(TemporaryFolderPath);
                if (currentFileExists)
                    _compressionService.ExtractToFolder(CurrentFilePath, TemporaryFolderPath);
            }
        }
    }
}

using System;
using System.IO;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.Plugins.Messenger;
using garmeTro.Core.Entities.Java;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Interfaces;
using garmeTro.Core.Services;
using garmeTro.Platform.Core.Interfaces;
using garmeTro.Platform.Core.Services;
using garmeTro.Platform.Core.Strategies;
using garmeTro.Platform.Core.Utility;

namespace garmeTro.Platform.Win
{
    /// <summary>
    /// Workbooks are zip archives holding FileName (SopSetup.xml) at the root plus any other files
    /// in the temporary working folder.
    /// </summary>
    public class WorkbookService : IWorkbookService
    {
	   //IWorkbookService is basicly responsible for operation such as load, save...
	   //It uses multiple platform independent services such as compression, serialization... 
	   
	   //A registry of strategies specialized for workbook processing. 
	   //When we load a file (see Load method) 
	   //we run the strategies against each data model components to initialize data model.
	   //When we are saving a workbook we run strategies for processing of the object graph.
        private readonly IWorkbookServiceStrategiesRegistry _registry;
	   private readonly IMvxMessenger _messenger;
        private readonly IFileCompressionService _compressionService;
	   private readonly ISerializer _serializer;

        public WorkbookService(IWorkbookServiceStrategiesRegistry registry, IFileSystemService fileService, IFileCompressionService compressionService, ISerializer serializer, IMvxMessenger messenger)
        {
   	     if (registry == null) throw new ArgumentNullException("registry");
            _registry = registry;
            _messenger = messenger;
   	     _serializer = serializer;
            _compressionService = compressionService;
            FileSystem = fileService;
            // Load and Save both locate the model by this name at the archive root.
            FileName = "SopSetup.xml";
        }
	   
        public IFileSystemService FileSystem { get; private set; }

        public string FileName { get; private set; }
	   
	   protected ISerializer Serializer
        {
            get
            {
                return _serializer;
            }
        }

        protected IFileCompressionService CompressionService
        { 
            get 
            {
                return _compressionService;
            } 
        }
   	public bool MustLoadPictures { get; set; }

        #region Implementation of IWorkbookService
        public virtual IWorkbookAccess CreateNew()
        {
            return CreateNew(new SopSetup());
        }

        /// <summary>
        /// Create strategies run before IsNew is set, so they see the access with its default IsNew
        /// value.
        /// </summary>
        public virtual IWorkbookAccess CreateNew(SopSetup setup)
        {
            var access = new WorkbookAccess(setup, _messenger, FileSystem, CompressionService);

            var createStrategies = _registry.GetCreateStrategies();
            foreach (var strategy in createStrategies)
                strategy.OnCreated(setup, access);
            access.IsNew = true;
            return access;
        }

        public virtual IWorkbookAccess Load(string filePath)
        {            
            #region File selection
            // A missing or empty path fails here before any temporary folder is made.
            if (!FileSystem.Exists(filePath))
                throw new FileNotFoundException();

            // Read whole the resource into a data model

 	     string temporaryFolder = FileSystem.GetTemporaryFolder(true);
            try
            {
                //Check for target directory existence, create it if needed
                if (!FileSystem.FolderExists(temporaryFolder))
                {
                    FileSystem.CreateDirectory(temporaryFolder);
                }
               
				
                // Extraction goes into a fresh GUID folder per load, so concurrent loads do not
                // share files. The folder is left in place for the returned workbook to use.
                using (var fs = FileSystem.OpenRead(filePath))
                {
                    CompressionService.ExtractToFolder(fs, temporaryFolder);
                }
                var modelPath = FileSystem.PathCombine(temporaryFolder, FileName);
                SopSetup setup = null;
                // Throws FileNotFoundException if the archive has no SopSetup.xml at its root.
                using (var modelStream = FileSystem.OpenRead(modelPath))
                {
                    setup = Serializer.Deserialize<SopSetup>(modelStream);
                }

                // Load strategies run after deserialization and before the photo substitution
                // below, so they see the original slot photos.
                var loadStrategies = _registry.GetLoadStrategies();
                foreach (var strategy in loadStrategies)
                    strategy.OnLoad(setup);
                foreach (var jifo in setup.JobInteractionForms) {
				//Missing Pictures: 
				//   In test labs the garmeTro href does not contain any photo url.
				//   In this case we create dummy photo representing missing photo ('jpg_ACC_10013' at time this comment was written)
				//   and tag it as not to be saved on workbook save.
				if (jifo.Photo != null && jifo.Photo.Url==null) {
					foreach (var slot in jifo.FormSlots) {
						if (slot.Photo!=null){
								// These slots get a placeholder photo when the form photo has no
								// URL, replacing any photo the slot already had.
								var iclphoto=new garmeTro.Core.Entities.Sop.Photo("/jiflobbies/jpg_ACC_10013.photo.png", "/inspections/{0}/jpg_ACC_10013.photo.png");
								iclphoto.Id="jpg_ACC_10013";
								slot.Photo=iclphoto;
						}
					}				
				}
			}
                return new WorkbookAccess(setup, _messenger, FileSystem, CompressionService)
                           {
                               CurrentFilePath = filePath,
                               TemporaryFolderPath = temporaryFolder
                           };
            }
            catch
            {
                // A failed load leaves no extracted files behind.
                if (FileSystem.FolderExists(temporaryFolder))
                    FileSystem.DeleteDirectory(temporaryFolder);
                throw;
            }
            #endregion
        }

        public virtual void Save(IWorkbookAccess workbook, string filePath) {
            #region File selection
            var setup = workbook.Model;

            // A workbook created with CreateNew gets its own GUID working folder on first save,
            // and later saves reuse it.
            if (string.IsNullOrEmpty(workbook.TemporaryFolderPath)) 
                workbook.TemporaryFolderPath = FileSystem.GetTemporaryFolder(true);
		  var temporaryFolder = workbook.TemporaryFolderPath;
            
            //Check for target directory existence, create it if needed
            if (!FileSystem.FolderExists(temporaryFolder))
                FileSystem.CreateDirectory(temporaryFolder);
            

            // Write model to a file
            using (var temporaryStream = new MemoryStream())
            {
			//Entering Hooks dedicated to workbook saving
				   var saveStrategies = _registry.GetSaveStrategies();
                // OnSaving runs on every strategy before serialization so they can adjust the
                // graph. OnSaved runs only after the model file is written.
                foreach (var strategy in saveStrategies)
                    strategy.OnSaving(setup);
				//Save model
                Serializer.Serialize(setup, temporaryStream);
                
                temporaryStream.Seek(0, SeekOrigin.Begin);
                var temporaryModelPath = FileSystem.PathCombine(temporaryFolder, FileName);
                FileSystem.WriteBytes(temporaryModelPath, temporaryStream.ToArray());

		  

			//Leaving Hooks dedicated to workbook saving
                foreach (var strategy in saveStrategies)
                    strategy.OnSaved(setup);
            }

            // The whole working folder is zipped, including extracted files from the original
            // workbook, not only the model. It goes to a new temporary file first, so the old
            // archive is replaced only once compression has succeeded.
            var temporaryFilePath = FileSystem.GetTemporaryFolder(true) + ".tmp";
            CompressionService.CompressFolder(temporaryFilePath, temporaryFolder);
            // Delete old resource and recreate it
            if (FileSystem.Exists(filePath))
            {
                // Deleting first is needed because File.Move does not overwrite.
                FileSystem.Delete(filePath);
            }
            File.Move(temporaryFilePath, filePath);
            workbook.CurrentFilePath = filePath;
 		 workbook.IsNew = false;
            #endregion
        }
        #endregion
    }
}

using System.IO;
using System.Linq;
using garmeTro.Core;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Interfaces;
using garmeTro.Core.Services;
using garmeTro.Designer.Core.Interfaces;

namespace garmeTro.Designer.Core
{
    /// <summary>
    /// Reads a SOP file: a zip archive holding the setup as XML in the format of SopSetup's
    /// XmlSerializer attributes (root element "sopSetup") and the pictures beside it. The archive
    /// is extracted into a new folder under the given temporary folder.
    /// </summary>
    public class SopToGarmetroConverter : ISopToGarmetroConverter
    {
        private readonly IFileSystemService _fileSystem;
        private readonly IFileCompressionService _compressionService;

        public SopToGarmetroConverter(IFileSystemService fileSystem, IFileCompressionService compressionService)
        {
            _fileSystem = fileSystem;
            _compressionService = compressionService;
        }

        /// <summary>
        /// sopPath gets the folder the archive was extracted to, where its pictures are.
        /// </summary>
        public SopSetup OpenSop(string pathToSop, string tempDirPath, out string sopPath)
        {
            sopPath = _fileSystem.PathCombine(tempDirPath, Path.GetFileNameWithoutExtension(pathToSop));
            var files = _compressionService.ExtractToFolder(pathToSop, sopPath);
            var setupFile = files.Contains(Constants.SETUPFILENAME) ? Constants.SETUPFILENAME : files.First(f => _fileSystem.GetFileExtension(f) == ".xml");
            SopSetup setup;
            using (var stream = _fileSystem.OpenRead(_fileSystem.PathCombine(sopPath, setupFile)))
            {
                setup = (SopSetup)new System.Xml.Serialization.XmlSerializer(typeof(SopSetup)).Deserialize(stream);
            }
            setup.UpdateReferences();
            foreach (var vob in setup.AvailableVobs)
                vob.UpdateReferences();
            foreach (var form in setup.AvailableForms)
                form.UpdateReferences();
            return setup;
        }
    }
}

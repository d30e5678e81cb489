/*
 * Contract for opening a SOP from a path with a temp directory, returning the setup and, through
 * out, a path.
 */
using garmeTro.Core.Entities.Sop;

namespace garmeTro.Designer.Core.Interfaces
{
    public interface ISopToGarmetroConverter
    {
        SopSetup OpenSop(string pathToSop, string tempDirPath, out string sopPath);
    }
}

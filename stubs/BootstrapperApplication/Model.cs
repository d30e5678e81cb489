// Stand-in for the bootstrapper UI host's model (Evnonex.Wix.BootstrapperApplication.Model), handed to the items through MEF;
// the host is not rebuilt and the parts call no member of it.
namespace Evnonex.Wix.BootstrapperApplication
{
    public class Model
    {
    }
}

/*
 * One read-write IsDirty flag, the only member implementers must supply.
 */
namespace TALVORIX.Common
{
    public interface IDirty
    {
        bool IsDirty { get; set; }
    }
}

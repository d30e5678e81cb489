/*
 * A Close operation paired with a read-only CanClose flag.
 */
namespace garmeTro.Core.Interfaces
{
    public interface ICloseable
    {
        void Close();

        bool CanClose { get; }
    }
}

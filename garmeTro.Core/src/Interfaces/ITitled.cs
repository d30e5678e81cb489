/*
 * One read-write Title string; IAnswer declares the same member independently.
 */
namespace garmeTro.Core.Interfaces
{
    public interface ITitled
    {
        string Title { get; set; }
    }
}

/*
 * One settable IsSelected flag; IAnswer declares a matching member separately.
 */
namespace garmeTro.Core.Interfaces
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
}

/*
 * Contract for raising a change notification for a named property.
 */
namespace App2
{
    public interface IBringIntoView
    {
        void RaisePropertyChanged(string propertyName);
    }
}

/*
 * Settable focus flag plus a KeepFocus method with no arguments or result.
 */
namespace garmeTro.Core.Interfaces
{
    public interface IFocusable
    {
        bool IsFocused { get; set; }

        void KeepFocus();
    }
}

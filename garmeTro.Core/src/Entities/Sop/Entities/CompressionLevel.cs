/*
 * Three compression levels with default ordinals Small=0, Medium=1, Large=2.
 */
namespace garmeTro.Core.Entities.Sop.Entities
{
    public enum CompressionLevel
    {
        Small,
        Medium,
        Large
    }
}

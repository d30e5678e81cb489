/*
 * Two render modes for reports: Generic (0) and Specific (1).
 */
namespace garmeTro.Core.Entities.Sop.Nodes.PrintOptions
{
    public enum ReportRenderOptionEnumerable
    {
        Generic,
        Specific
    }
}

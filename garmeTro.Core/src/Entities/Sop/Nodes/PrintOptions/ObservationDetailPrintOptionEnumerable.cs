/*
 * Two print choices with explicit underlying values, Always=0 and Answered=2.
 */
namespace garmeTro.Core.Entities.Sop.Nodes.PrintOptions
{
    public enum ObservationDetailPrintOptionEnumerable
    {
        Always = 0,
        Answered = 2
    }
}

/*
 * Five print choices with implicit ordinals 0 through 4, Always first.
 */
namespace garmeTro.Core.Entities.Sop.Nodes.PrintOptions
{
    public enum PrintOptionEnumerable
    {
        Always,
        Never,
        Answered,
        HideGroupAnswers,
        PrintMustMatchParent
    }
}

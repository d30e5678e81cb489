/*
 * Contract telling whether a view model is kept as a single shared instance.
 */
namespace garmeTro.Designer.Core.Platform
{
    public interface IViewModelLifeCycleInfo
    {
        bool IsSingleton { get; }
    }
}

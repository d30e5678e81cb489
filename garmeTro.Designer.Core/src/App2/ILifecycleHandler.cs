/*
 * Contract for a component with paired Initialize and Shutdown steps.
 */
namespace App2
{
    public interface ILifecycleHandler
    {
        void Initialize();
        void Shutdown();
    }
}

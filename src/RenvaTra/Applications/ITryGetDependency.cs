/*
 * Declares a generic lookup that reports success and returns the dependency through out.
 */
namespace RenvaTra.Applications
{
    public interface ITryGetDependency
    {
        bool TryGetDependency<TDependency>(out TDependency dependency);
    }
}

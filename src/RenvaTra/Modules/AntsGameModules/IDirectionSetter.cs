/*
 * Declares a source of a single float direction value through GetDirection.
 */
namespace RenvaTra.Modules.AntsGameModules
{
    public interface IDirectionSetter
    {
        float GetDirection();
    }
}

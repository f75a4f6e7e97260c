/*
 * Declares a source of the current time, returned as a float from Now.
 */
namespace RenvaTra.ChainReactions
{
    public interface ITimeProvider
    {
        float Now();
    }
}

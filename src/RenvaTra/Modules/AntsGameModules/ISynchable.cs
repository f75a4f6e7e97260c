/*
 * Declares a type that can be synchronized to a given float time value.
 */
namespace RenvaTra.Modules.AntsGameModules {
    public interface ISynchable {
        void Synch(float time);
    }
}

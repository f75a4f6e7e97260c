/*
 * Declares an explicit Dispose method alongside a readable isDisposed flag.
 */
namespace RenvaTra.InCommon
{
    public interface IDisposableObject
    {
        void Dispose();
        bool isDisposed { get; }
    }
}

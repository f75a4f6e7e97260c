/*
 * Declares read-write access to an internal SignalObject held by the implementer.
 */
namespace RenvaTra.Signals
{
	public interface ISignalOwner
	{
		SignalObject internalSignal { get; set; }
	}
}

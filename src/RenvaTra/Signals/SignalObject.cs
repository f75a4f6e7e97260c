namespace RenvaTra.Signals
{
	/// <summary>
	/// The signal a signal owner holds.
	/// </summary>
	public class SignalObject
	{
	}
}

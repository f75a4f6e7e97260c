namespace RenvaTra.Modules.AntsGUIModules
{
    /// <summary>
    /// Screen shown while waiting for a connection, with no elements of its own.
    /// </summary>
    public class WaitingForConnectionView : View
    {
    }
}

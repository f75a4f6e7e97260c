namespace RenvaTra.Modules.AntsGUIModules
{
    /// <summary>
    /// Screen shown before a level starts, with no elements of its own.
    /// </summary>
    public class PreGameView : View
    {
    }
}

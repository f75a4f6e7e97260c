namespace RenvaTra.Modules.AntsGUIModules
{
    /// <summary>
    /// Result screen after a level, with no elements of its own.
    /// </summary>
    public class ResultView : View
    {
    }
}

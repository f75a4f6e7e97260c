namespace RenvaTra.Modules.AntsGUIModules
{
    /// <summary>
    /// Splash screen, with no elements of its own.
    /// </summary>
    public class SplashView : View
    {
    }
}

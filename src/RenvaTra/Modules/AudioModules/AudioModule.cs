using UnityEngine;

namespace RenvaTra.Modules.AudioModules
{
    /// <summary>
    /// Plays the audio items of its database by name; AudioProvider is set when the module is loaded.
    /// </summary>
    public class AudioModule : ApplicationModule
    {
        public static IAudioProvider AudioProvider { get; private set; }
    }
}

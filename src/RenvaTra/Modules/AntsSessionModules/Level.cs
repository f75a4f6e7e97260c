using UnityEngine;

namespace RenvaTra.Modules.AntsSessionModules
{
    /// <summary>
    /// A level: the scene that holds it, its title on the level select, and whether gliding is on.
    /// </summary>
    public class Level : ScriptableObject
    {
        public string sceneName;
        public string levelSelectTitle;
        public bool glidingEnabled;
    }
}

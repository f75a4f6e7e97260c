using UnityEngine;

namespace RenvaTra.Modules.AntsGameModules
{
    /// <summary>
    /// A level's look, which the game scene takes on when the level is set up.
    /// </summary>
    [System.Serializable]
    public class ThemeSettings
    {
        public Color backgroundColor = Color.black;
    }
}

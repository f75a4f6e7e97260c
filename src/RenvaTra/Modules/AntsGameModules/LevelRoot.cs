using RenvaTra.Applications;
using RenvaTra.InCommon;

namespace RenvaTra.Modules.AntsGameModules
{
    /// <summary>
    /// The root of a level's scene, named like it: the level's pieces (box colliders told apart by
    /// tag), the player's start and its theme. The last level validated is the current one; the one
    /// before it is disposed and destroyed, so levels never stack.
    /// </summary>
    public class LevelRoot : SceneRoot
    {
        public static LevelRoot current { get; private set; }

        public ThemeSettings themeSettings = new ThemeSettings();

        protected override void OnValidateSceneRoot(OperationResultHandler resultHandler)
        {
            if (current != null && current != this)
            {
                current.Dispose();
                Destroy(current.gameObject);
            }
            current = this;
        }

        /// <summary>
        /// Hands the music's time to everything below that keeps in time with it.
        /// </summary>
        public void Synch(float time)
        {
            foreach (ISynchable synchable in GetComponentsInChildren<ISynchable>(true))
            {
                synchable.Synch(time);
            }
        }
    }
}

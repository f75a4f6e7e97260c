using System.Linq;
using RenvaTra.Modules.AntsGameModules;
using RenvaTra.Modules.AntsSessionModules;
using RenvaTra.Modules.AudioModules;
using UnityEngine;

namespace Ants.Tests
{
    public static partial class Build
    {
        /// <summary>
        /// Everything the program loads: the modules (with two levels, and sounds that last), the GUI scene with the session's
        /// ants (each with a visual), the game scene and a level scene for each level.
        /// </summary>
        public static void World()
        {
            Modules();
            ((AntsSessionModule)modules[1]).levelOrder.RemoveAt(2);
            foreach (AudioItem item in modules[0].database.GetAll<AudioItem>()) item.clips[0].length = 600;
            Ant[] ants = ((AntsSessionModule)modules[1]).database.GetAll<Ant>().ToArray();
            foreach (Ant ant in ants)
            {
                ant.visual = StandIn.MakePrefab(new GameObject(ant.name, typeof(AntVisual))).GetComponent<AntVisual>();
            }
            GuiScene(ants);
            Game();
            foreach (Level level in ((AntsSessionModule)modules[1]).levelOrder) Level(level.sceneName);
        }
    }
}

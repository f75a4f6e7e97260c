using RenvaTra.Applications;
using RenvaTra.ChainReactions;
using RenvaTra.Modules.AntsGameModules;
using RenvaTra.Modules.AntsSessionModules;
using RenvaTra.Modules.AudioModules;
using UnityEngine;

namespace Ants.Tests
{
    /// <summary>
    /// Takes the time that its level hands on.
    /// </summary>
    public class Synched : MonoBehaviour, ISynchable
    {
        public float time = -1;
        public void Synch(float time) { this.time = time; }
    }

    public static partial class Build
    {
        /// <summary>
        /// Registers a level scene: the start at (0, 0.5) on a ledge (top 0, x -12..6) above a floor
        /// (top -4, x 6..20) that ends at a wall; a pickup, a hazard, a wind zone and a goal lie
        /// left of the start, off the player's path to the right.
        /// </summary>
        public static void Level(string scene)
        {
            StandIn.RegisterScene(scene, () =>
            {
                var root = new GameObject(scene, typeof(LevelRoot));
                root.GetComponent<LevelRoot>().themeSettings.backgroundColor = Color.white;
                Child(root, "PlayerStart", 0, .5f);
                Child(root, "Synched", 0, 0).AddComponent<Synched>();
                Box(root, "Untagged", -3, -.5f, 18, 1);
                Box(root, "Untagged", 13, -4.5f, 14, 1);
                Box(root, "Untagged", 20.5f, 3, 1, 14);
                Box(root, "Pickup", -3, .5f, 1, 1);
                Box(root, "Hazard", -6, .5f, 1, 1);
                Box(root, "WindZone", -16, 10, 8, 20);
                Box(root, "Goal", -25, 30, 1, 1);
            });
        }

        /// <summary>
        /// Registers the game scene: its controller and the player, on the layer that raycasts skip.
        /// </summary>
        public static void Game()
        {
            StandIn.RegisterScene("SceneGame", () =>
            {
                GameObject player = Child(new GameObject("SceneGame", typeof(GameController)), "Player", 0, 0);
                player.layer = 2;
                player.AddComponent<BoxCollider2D>();
                player.AddComponent<Controller2D>();
                player.AddComponent<PlayerController>();
            });
        }

        /// <summary>
        /// An ant whose visual has wings, and whose sounds are the module's "Music" and "Voice".
        /// </summary>
        public static Ant Ant()
        {
            var visual = new GameObject("Visual", typeof(AntVisual));
            Child(visual, "Wings", 0, 0).SetActive(false);
            StandIn.MakePrefab(visual);
            return Asset<Ant>("Ant", x =>
            {
                x.visual = visual.GetComponent<AntVisual>();
                x.music = Asset<AudioItem>("Music");
                x.voiceDie = Asset<AudioItem>("Voice");
                x.soundGlide = Asset<AudioItem>("Glide");
            });
        }

        /// <summary>
        /// Loads the scene additively through LoadOrGetScene, stepped as a state's chain steps it.
        /// </summary>
        public static T Scene<T>(string name) where T : SceneRoot
        {
            T root = null;
            var loading = new EnumeratorChainReactionEvent(new ApplicationState().LoadOrGetScene<T>(name, true, x => root = x).GetEnumerator(), null);
            while (!loading.CheckComplete()) loading.Update();
            return root;
        }

        static GameObject Child(GameObject parent, string name, float x, float y)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            go.transform.localPosition = new Vector3(x, y);
            return go;
        }

        static void Box(GameObject parent, string tag, float x, float y, float w, float h)
        {
            GameObject go = Child(parent, tag, x, y);
            go.tag = tag;
            var box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(w, h);
            box.isTrigger = tag != "Untagged";
        }
    }
}

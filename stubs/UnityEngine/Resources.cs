// Stand-in for the Unity engine: Resources, scene loading and their asynchronous operations.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Ends at once: the stand-in's loads finish within the call that starts them.
    /// </summary>
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>
    /// Serves the assets registered with StandIn.RegisterResource by their path.
    /// </summary>
    public static class Resources
    {
        public static ResourceRequest LoadAsync(string path)
        {
            Object asset;
            Engine.resources.TryGetValue(path, out asset);
            return new ResourceRequest { asset = asset, isDone = true };
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    /// <summary>
    /// Runs the builder registered under the scene's name; a single load first destroys every object
    /// that is not kept across loads.
    /// </summary>
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Action builder;
            if (!Engine.scenes.TryGetValue(sceneName, out builder))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return new AsyncOperation { isDone = true };
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in Engine.roots.ToArray())
                {
                    if (!go.keep && !go.prefab) Object.Destroy(go);
                }
            }
            var before = new System.Collections.Generic.HashSet<GameObject>(Engine.roots);
            Engine.Suspend(builder);
            foreach (GameObject go in Engine.roots.ToArray())
            {
                if (!before.Contains(go)) Engine.AwakeTree(go);
            }
            return new AsyncOperation { isDone = true };
        }
    }
}

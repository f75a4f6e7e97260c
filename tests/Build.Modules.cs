using System.Collections.Generic;
using RenvaTra.Applications;
using RenvaTra.ChainReactions;
using RenvaTra.Modules;
using RenvaTra.Modules.AudioModules;
using UnityEngine;

namespace Ants.Tests
{
    public static partial class Build
    {
        static readonly List<ApplicationModule> modules = new List<ApplicationModule>();

        /// <summary>
        /// Registers fresh module assets under Resources at their types' names; the ones built before
        /// are disposed, so loaders load the fresh ones.
        /// </summary>
        public static void Modules()
        {
            modules.ForEach(x => x.Dispose());
            modules.Clear();
            AudioModule audio = Module<AudioModule>();
            foreach (string name in new[] { "ButtonClick", "UnPause", "LevelStart", "Music", "Voice" })
            {
                audio.database.items.Add(Asset<AudioItem>(name, x => x.clips = new[] { new AudioClip { length = 2f } }));
            }
        }

        /// <summary>
        /// Loads the module through ApplicationModuleLoader, stepped as a state's chain steps it.
        /// </summary>
        public static T Load<T>() where T : ApplicationModule
        {
            T module = null;
            var loading = new EnumeratorChainReactionEvent(new ApplicationModuleLoader<T>(typeof(T).Name, x => module = x, null, null).GetEnumerator(), null);
            while (!loading.CheckComplete()) loading.Update();
            return module;
        }

        static T Module<T>() where T : ApplicationModule
        {
            T module = ScriptableObject.CreateInstance<T>();
            modules.Add(module);
            StandIn.RegisterResource(typeof(T).Name, module);
            return module;
        }

        static T Asset<T>(string name, System.Action<T> set = null) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            if (set != null) set(asset);
            return asset;
        }
    }
}

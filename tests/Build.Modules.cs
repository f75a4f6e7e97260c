using System.Collections;
using System.Collections.Generic;
using RenvaTra.Applications;
using RenvaTra.ChainReactions;
using RenvaTra.Modules;
using RenvaTra.Modules.AntsSessionModules;
using RenvaTra.Modules.AntsStoreModules;
using RenvaTra.Modules.AudioModules;
using RenvaTra.Modules.StoreModules;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Ants.Tests
{
    public static partial class Build
    {
        static readonly List<ApplicationModule> modules = new List<ApplicationModule>();

        /// <summary>
        /// Registers fresh module assets under Resources at their types' names; the ones built before
        /// are disposed, so loaders load the fresh ones. Session: three levels (stars at 100, 200,
        /// 300), the base ant "Black" and "Red" (its music "Song"), sold as "ant.red" by the store.
        /// </summary>
        public static void Modules()
        {
            modules.ForEach(x => x.Dispose());
            modules.Clear();
            AudioModule audio = Module<AudioModule>();
            foreach (string name in new[] { "ButtonClick", "UnPause", "LevelStart", "Music", "Voice", "Song" })
            {
                audio.database.items.Add(Asset<AudioItem>(name, x => x.clips = new[] { new AudioClip { length = 2f } }));
            }
            AntsSessionModule session = Module<AntsSessionModule>();
            for (int i = 0; i < 3; i++) session.levelOrder.Add(Asset<Level>("Level" + i, x => x.sceneName = x.levelSelectTitle = x.name));
            session.starThresholds = new[] { 100, 200, 300 };
            PurchasableItem red = Asset<PurchasableItem>("Red", x => { x.id = "ant.red"; x.productType = ProductType.NonConsumable; });
            foreach (string name in new[] { "Black", "Red" })
            {
                session.database.items.Add(Asset<Ant>(name, x =>
                {
                    x.music = x.voiceDie = x.voiceToggle = x.soundGlide = (AudioItem)audio.database.items[3];
                    x.music = (AudioItem)audio.database.items[name == "Red" ? 5 : 3];
                    x.purchaseItem = name == "Red" ? red : null;
                }));
            }
            session.baseAnt = (Ant)session.database.items[0];
            Module<AntsStoreModule>().database.items.Add(red);
        }

        /// <summary>
        /// Steps the routine to its end as a state's chain steps it.
        /// </summary>
        public static void Run(IEnumerable routine)
        {
            var running = new EnumeratorChainReactionEvent(routine.GetEnumerator(), null);
            while (!running.CheckComplete()) running.Update();
        }

        /// <summary>
        /// Loads the module through ApplicationModuleLoader.
        /// </summary>
        public static T Load<T>() where T : ApplicationModule
        {
            T module = null;
            Run(new ApplicationModuleLoader<T>(typeof(T).Name, x => module = x, null, null));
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

// Stand-in for the Unity engine: the Animator, with states entered by trigger or cross-fade.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int shortNameHash;
        public float normalizedTime;
    }

    /// <summary>
    /// One state at a time on each layer, entered by name. SetTrigger(name) enters the state named like
    /// the trigger on layer 0 at the animator's next update; CrossFade enters a state on a layer at
    /// once. normalizedTime grows by one a second of scaled time. Never in transition.
    /// </summary>
    public class Animator : Behaviour, Engine.ITicked
    {
        AnimatorStateInfo[] layers = new AnimatorStateInfo[1];
        readonly List<int> triggers = new List<int>();

        public bool logWarnings = true;

        /// <summary>
        /// One unless set.
        /// </summary>
        public int layerCount
        {
            get { return layers.Length; }
            set { System.Array.Resize(ref layers, value); }
        }

        /// <summary>
        /// FNV-1a of the name: the same name gives the same hash.
        /// </summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name) hash = (hash ^ c) * 16777619;
                return (int)hash;
            }
        }

        public void SetTrigger(string name) { triggers.Add(StringToHash(name)); }

        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = 0)
        {
            layers[layer < 0 ? 0 : layer] = new AnimatorStateInfo { shortNameHash = stateHashName };
        }

        public void Update(float deltaTime)
        {
            for (int i = 0; i < layers.Length; i++) layers[i].normalizedTime += deltaTime;
            if (triggers.Count > 0)
            {
                CrossFade(triggers[triggers.Count - 1], 0f, 0);
                triggers.Clear();
            }
        }

        void Engine.ITicked.Tick(float deltaTime) { Update(deltaTime); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return layers[layerIndex]; }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public bool IsInTransition(int layerIndex) { return false; }
    }
}

// Stand-in for the Unity engine: audio clips, sources, the listener, the audio clock and the mixer.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A sound of a set length in seconds.
    /// </summary>
    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>
    /// Plays its clip: time advances with the frames while it plays (in real time, as the engine's
    /// audio is not scaled by Time.timeScale) and the source stops at the clip's end.
    /// </summary>
    public class AudioSource : Behaviour, Engine.ITicked
    {
        bool playing, paused;

        public AudioClip clip;
        public float volume = 1f;
        public float spatialBlend;
        public float time;

        public bool isPlaying { get { return playing && !paused; } }

        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = paused = false; time = 0f; }
        public void Pause() { paused = playing; }
        public void UnPause() { paused = false; }

        void Engine.ITicked.Tick(float deltaTime)
        {
            if (!isPlaying) return;
            time += Time.unscaledDeltaTime;
            if (clip == null || time >= clip.length) Stop();
        }
    }

    /// <summary>
    /// Hears the sources; volume is the master volume of all audio, 1 after a reset.
    /// </summary>
    public class AudioListener : Behaviour
    {
        public static float volume = 1f;

        static AudioListener() { Engine.reset += () => volume = 1f; }
    }

    /// <summary>
    /// The audio clock in seconds, which runs in real time.
    /// </summary>
    public static class AudioSettings
    {
        public static double dspTime { get { return Time.unscaledTime; } }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// A mixer: its exposed parameters by name and the snapshot it is in.
    /// </summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>
        /// The snapshots authored in the asset.
        /// </summary>
        public List<AudioMixerSnapshot> snapshots = new List<AudioMixerSnapshot>();

        public AudioMixerSnapshot current { get; internal set; }

        public AudioMixerSnapshot FindSnapshot(string name) { return snapshots.Find(s => s.name == name); }
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
    }

    /// <summary>
    /// A mixer state; TransitionTo makes it its mixer's current one.
    /// </summary>
    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;

        public void TransitionTo(float timeToReach) { audioMixer.current = this; }
    }
}

/*
 * Plays named audio items from the module's database. OnLoadComplete indexes every AudioItem by
 * asset name and only then publishes the module as the static AudioProvider. Each Play variant
 * funnels into PlayItem, which picks a random clip and either reuses an item's live single
 * instance or takes a free AudioObject from the pool in GetAudioObject. That pool lives under a
 * root object that is created on first use, kept across scene loads, and carries a Fader that runs
 * mixer volume fades. Stop, Pause and Resume act on every busy pooled object whose item has the
 * given name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace RenvaTra.Modules.AudioModules
{
    /// <summary>
    /// Plays the audio items of its database by name; AudioProvider is set when the module is loaded.
    /// The sounds play through pooled AudioObjects under one object that the module creates and keeps
    /// across scene loads. A single instance is the one AudioObject kept for its item's name.
    /// </summary>
    public class AudioModule : ApplicationModule, IAudioProvider, IAudioManager
    {
        /// <summary>
        /// Null until OnLoadComplete has run, so callers that go through this property see no
        /// provider before the module is loaded.
        /// </summary>
        public static IAudioProvider AudioProvider { get; private set; }

        public AudioMixer[] mixers = new AudioMixer[0];

        /// <summary>
        /// Shared by all modules; used only to pick which clip of an item to play.
        /// </summary>
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// Keyed by the AudioItem asset's name, so two items with the same name cannot both be
        /// reached.
        /// </summary>
        readonly Dictionary<string, AudioItem> audioItems = new Dictionary<string, AudioItem>();
        /// <summary>
        /// Entries are never removed, so an entry may point to an object that has since finished or
        /// been reused for another item; GetSingleInstance filters those out.
        /// </summary>
        readonly Dictionary<string, AudioObject> singleInstances = new Dictionary<string, AudioObject>();
        /// <summary>
        /// Pooled objects are never removed one by one; a finished object becomes free and is
        /// handed out again.
        /// </summary>
        readonly List<AudioObject> audioObjects = new List<AudioObject>();
        GameObject root;
        AudioListener audioListener;

        public override void OnLoadComplete()
        {
            base.OnLoadComplete();

            IndexAudioItemCollection(database.GetAll<AudioItem>());
            // Set after indexing, so anything reaching the module through AudioProvider already
            // finds the database's items.
            AudioProvider = this;
        }

        #region IAudioManager

        public void IndexAudioItemCollection(IEnumerable<AudioItem> collection)
        {
            foreach (AudioItem item in collection)
            {
                // On a duplicate name the later item replaces the earlier one.
                audioItems[item.name] = item;
            }
        }

        public AudioObject GetAudioObject()
        {
            // Also true once a scene or other code has destroyed the root, because Unity compares
            // destroyed objects equal to null; the pool is then cleared, since its objects were
            // the root's children and went with it.
            if (root == null)
            {
                // The Fader on the root is what runs SetVolume's fades, so SetVolume calls this
                // method to make sure the root exists.
                root = new GameObject("AudioModule", typeof(Fader));
                DontDestroyOnLoad(root);
                audioObjects.Clear();
            }
            AudioObject free = audioObjects.Find(x => x.isFree);
            if (free == null)
            {
                // AudioSource is listed before AudioObject so the source already exists when
                // AudioObject.Awake looks it up.
                GameObject go = new GameObject("AudioObject", typeof(AudioSource), typeof(AudioObject));
                go.transform.parent = root.transform;
                free = go.GetComponent<AudioObject>();
                audioObjects.Add(free);
            }
            return free;
        }

        #endregion

        #region IAudioProvider

        public bool Play(string name, float fadeInTime = 0f, float startAudioAt = 0f, float volume = 1f)
        {
            return PlayItem(name, false, false, null, null, -1, fadeInTime, startAudioAt, volume);
        }

        public bool PlayAt(string name, Vector3 position, float fadeInTime = 0f, float startAudioAt = 0f, float volume = 1f)
        {
            return PlayItem(name, false, false, position, null, -1, fadeInTime, startAudioAt, volume);
        }

        public bool PlayAt(string name, Transform trackedTarget, float fadeInTime = 0f, float startAudioAt = 0f, float volume = 1f)
        {
            // trackedTarget must not be null, because its position is read here; the sound starts
            // at that position and AudioObject then follows the target each frame.
            return PlayItem(name, false, false, trackedTarget.position, trackedTarget, -1, fadeInTime, startAudioAt, volume);
        }

        public bool PlayScheduled(string name, double time, float fadeInTime = 0f, float startAudioAt = 0f, float volume = 1f)
        {
            // The time is on the audio clock (AudioSettings.dspTime). A negative time means not
            // scheduled, so the sound plays at once.
            return PlayItem(name, false, false, null, null, time, fadeInTime, startAudioAt, volume);
        }

        public bool PlaySingleInstance(string name, bool interrupt = false, float fadeInTime = 0f, float startAudioAt = 0f, float volume = 1f)
        {
            // When the item's instance is still busy and interrupt is false, nothing restarts and
            // the call still returns true.
            return PlayItem(name, true, interrupt, null, null, -1, fadeInTime, startAudioAt, volume);
        }

        public bool PlaySingleInstanceAt(string name, Vector3 position, bool interrupt = false, float fadeInTime = 0f, float startAudioAt = 0f, float volume = 1f)
        {
            return PlayItem(name, true, interrupt, position, null, -1, fadeInTime, startAudioAt, volume);
        }

        public bool PlayScheduledSingleInstance(string name, double scheduleTime, bool interrupt = false, float fadeInTime = 0f, float startAudioAt = 0f, float volume = 1f)
        {
            return PlayItem(name, true, interrupt, null, null, scheduleTime, fadeInTime, startAudioAt, volume);
        }

        public bool Stop(string name, float fadeOutTime = 0f)
        {
            // Returns false when no busy object plays this name.
            return ForEachInstance(name, x => x.Stop(fadeOutTime));
        }

        public void StopAll(float fadeOutTime = 0f)
        {
            foreach (AudioObject audioObject in audioObjects)
            {
                // Free objects are skipped, so finished sounds are not stopped a second time.
                if (!audioObject.isFree) audioObject.Stop(fadeOutTime);
            }
        }

        public bool Pause(string name)
        {
            return ForEachInstance(name, x => x.Pause());
        }

        public bool Resume(string name)
        {
            return ForEachInstance(name, x => x.Resume());
        }

        /// <summary>
        /// The playback time of the item's single instance in seconds; 0 when none plays.
        /// </summary>
        public float GetSingleInstanceTime(string name)
        {
            AudioObject instance = GetSingleInstance(name);
            return instance == null ? 0f : instance.source.time;
        }

        /// <summary>
        /// The length of the item's first clip; 0 for an unknown name.
        /// </summary>
        public float GetAudioItemLength(string name)
        {
            AudioItem item;
            // Also 0 for an item without clips; otherwise only the first clip's length counts,
            // even if a random pick would play another.
            return audioItems.TryGetValue(name, out item) && item.clips.Length > 0 ? item.clips[0].length : 0f;
        }

        public bool IsInstancePlaying(string name)
        {
            // Checks the source's isPlaying directly, so a paused or still-scheduled instance
            // counts as not playing here, although ForEachInstance still treats it as busy.
            return audioObjects.Exists(x => x.item != null && x.item.name == name && x.source.isPlaying);
        }

        public void SetSnapshot(string mixerName, string snapshotName, float fadeTime = 0f)
        {
            // An unknown mixer name or snapshot name does nothing.
            AudioMixer mixer = Array.Find(mixers, x => x.name == mixerName);
            AudioMixerSnapshot snapshot = mixer == null ? null : mixer.FindSnapshot(snapshotName);
            if (snapshot != null)
            {
                snapshot.TransitionTo(fadeTime);
            }
        }

        /// <summary>
        /// Sets the group's exposed volume parameter (named like the group) from a linear volume,
        /// fading from its current value over fadeTime.
        /// </summary>
        public void SetVolume(string mixerName, string audioMixerGroupName, float volume, float fadeTime = 0f)
        {
            AudioMixer mixer = Array.Find(mixers, x => x.name == mixerName);
            if (mixer == null)
            {
                return;
            }
            // Converts linear volume to decibels. For example, 1 gives 0 dB, 0.5 gives about -6.02
            // dB, and 0.0001 or less gives -80 dB, which matches 20·log10(0.0001) so the two
            // branches meet.
            float to = volume > 0.0001f ? 20f * (float)Math.Log10(volume) : -80f, from, time = 0f;
            // With no fade, or when GetFloat fails because the group's parameter is not exposed,
            // the value is set at once; `from` is only read when GetFloat succeeded.
            if (fadeTime <= 0f || !mixer.GetFloat(audioMixerGroupName, out from))
            {
                mixer.SetFloat(audioMixerGroupName, to);
                return;
            }
            // Called for its side effect of creating the root and its Fader.
            GetAudioObject();
            // The closure keeps its own elapsed time. It adds unscaled frame time each frame, so
            // the fade runs even when the game is paused, and it reports done once the time
            // reaches fadeTime. Lerp clamps, so the last step lands exactly on the target value;
            // for example, a 1 s fade at 60 fps takes about 60 frames.
            root.GetComponent<Fader>().fades.Add(() =>
            {
                time += Time.unscaledDeltaTime;
                mixer.SetFloat(audioMixerGroupName, Mathf.Lerp(from, to, time / fadeTime));
                return time >= fadeTime;
            });
        }

        /// <summary>
        /// Moves the one listener to the transform's object.
        /// </summary>
        public AudioListener SetAudioListener(Transform transform)
        {
            AudioListener found = transform.GetComponent<AudioListener>();
            // Destroys only the previous listener component, and only when it is a different one,
            // so the scene keeps at most one listener set through this module.
            if (audioListener != null && audioListener != found)
            {
                Destroy(audioListener);
            }
            // Reuses a listener already on the object instead of adding a second one.
            audioListener = found != null ? found : transform.gameObject.AddComponent<AudioListener>();
            return audioListener;
        }

        public AudioListener GetAudioListener()
        {
            return audioListener;
        }

        #endregion

        bool PlayItem(string name, bool single, bool interrupt, Vector3? position, Transform target, double scheduleAt, float fadeInTime, float startAudioAt, float volume)
        {
            AudioItem item;
            // An unknown name or an item with no clips returns false.
            if (!audioItems.TryGetValue(name, out item) || item.clips.Length == 0)
            {
                return false;
            }
            // Only single-instance plays look for a live instance; ordinary plays always take a
            // pooled object.
            AudioObject audioObject = single ? GetSingleInstance(name) : null;
            if (audioObject != null && !interrupt)
            {
                return true;
            }
            if (audioObject == null)
            {
                audioObject = GetAudioObject();
            }
            if (single)
            {
                // Records the object, whether reused or new, as the item's single instance.
                singleInstances[name] = audioObject;
            }
            // Without a position the sound sits at the origin and is fully 2D (spatialBlend 0);
            // with one it is fully 3D.
            audioObject.transform.position = position ?? Vector3.zero;
            audioObject.source.spatialBlend = position.HasValue ? 1f : 0f;
            // Next(n) returns 0 to n-1, so every clip of the item can be picked.
            audioObject.Play(item, item.clips[random.Next(item.clips.Length)], target, scheduleAt, fadeInTime, startAudioAt, volume);
            return true;
        }

        AudioObject GetSingleInstance(string name)
        {
            AudioObject instance;
            // Rejects a missing or free object, or one reused for another item, so a stale
            // dictionary entry reads as no instance.
            if (singleInstances.TryGetValue(name, out instance) && instance != null && !instance.isFree && instance.item.name == name)
            {
                return instance;
            }
            return null;
        }

        bool ForEachInstance(string name, Action<AudioObject> action)
        {
            // Busy objects include paused and scheduled ones, because this uses isFree rather than
            // the source's state.
            List<AudioObject> instances = audioObjects.FindAll(x => !x.isFree && x.item.name == name);
            instances.ForEach(action);
            return instances.Count > 0;
        }

        /// <summary>
        /// Runs the module's mixer volume fades each frame, each until it reports done.
        /// </summary>
        class Fader : MonoBehaviour
        {
            /// <summary>
            /// Each fade returns true when it is finished.
            /// </summary>
            public readonly List<Func<bool>> fades = new List<Func<bool>>();

            void Update()
            {
                // Calls every fade once per frame and drops those that report done.
                fades.RemoveAll(x => x());
            }
        }
    }
}

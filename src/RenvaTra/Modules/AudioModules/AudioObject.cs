/*
 * Wraps one AudioSource as a pooled sound. Play resets the object's state and either starts the
 * clip or leaves it waiting; Update then follows the target, starts a scheduled clip once the
 * audio clock reaches its time, and moves the volume toward its goal at a constant rate. A fading
 * Stop only marks the object as stopping, and Update stops it for real when the volume reaches 0.
 */
using UnityEngine;

namespace RenvaTra.Modules.AudioModules
{
    /// <summary>
    /// One pooled sound around one AudioSource: plays an audio item's clip at once or at a scheduled
    /// audio time, at a point or following a target, with fades in and out. Free again once its
    /// source has stopped.
    /// </summary>
    public class AudioObject : MonoBehaviour
    {
        Transform target;
        double scheduleAt = -1;
        float volume, fadeSpeed;
        bool stopping, paused;

        public AudioSource source { get; private set; }
        public AudioItem item { get; private set; }

        /// <summary>
        /// Paused and scheduled objects count as busy even though their source is not playing, so
        /// the pool will not hand them out.
        /// </summary>
        public bool isFree { get { return item == null || !(source.isPlaying || paused || scheduleAt >= 0); } }

        void Awake()
        {
            source = GetComponent<AudioSource>();
        }

        public void Play(AudioItem item, AudioClip clip, Transform target, double scheduleAt, float fadeInTime, float startAudioAt, float volume)
        {
            this.item = item;
            this.target = target;
            this.scheduleAt = scheduleAt;
            this.volume = volume;
            paused = stopping = false;
            source.Stop();
            source.clip = clip;
            source.time = startAudioAt;
            source.volume = fadeInTime > 0f ? 0f : volume;
            // Constant rate, for example volume 0.8 with a 2 s fade-in gives 0.4 per second.
            fadeSpeed = fadeInTime > 0f ? volume / fadeInTime : 0f;
            if (scheduleAt < 0)
            {
                source.Play();
            }
        }

        public void Stop(float fadeOutTime)
        {
            // Only an audible, playing source fades; a paused or scheduled object stops at once.
            if (fadeOutTime > 0f && source.isPlaying)
            {
                stopping = true;
                // Fades from the current volume, for example 0.6 over 3 s gives 0.2 per second.
                fadeSpeed = source.volume / fadeOutTime;
                return;
            }
            source.Stop();
            scheduleAt = -1;
            paused = stopping = false;
        }

        public void Pause()
        {
            paused = true;
            source.Pause();
        }

        public void Resume()
        {
            paused = false;
            source.UnPause();
        }

        void Update()
        {
            if (target != null)
            {
                transform.position = target.position;
            }
            if (paused)
            {
                return;
            }
            // Measured on AudioSettings.dspTime.
            if (scheduleAt >= 0)
            {
                if (AudioSettings.dspTime < scheduleAt)
                {
                    return;
                }
                scheduleAt = -1;
                source.Play();
            }
            if (stopping || fadeSpeed > 0f)
            {
                float to = stopping ? 0f : volume;
                // Uses unscaled time, so fades continue while timeScale is 0.
                source.volume = Mathf.MoveTowards(source.volume, to, fadeSpeed * Time.unscaledDeltaTime);
                if (source.volume == to)
                {
                    fadeSpeed = 0f;
                    if (stopping)
                    {
                        Stop(0f);
                    }
                }
            }
        }
    }
}

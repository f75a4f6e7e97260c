using UnityEngine;

/// <summary>
/// Unified implementation for three types of sound:
/// 
/// - Basic audio, all one origin. UI mostly, and music
/// - Spatial audio from point sources.
///  - Spatial audio from objects that move around.
///  
/// WHat are the use cases?
/// * Play audio
/// * Play audio at point
/// * Play audio tracked from object
/// * Play random audio from set
/// * Stop audio
/// * Audio length? does this need to be publicly available
/// * Set snapshot
/// * Set volume of type
/// 
/// </summary>
public interface IAudioProvider {
    /// <summary>
    /// Sounds are addressed by name; defaults play at full volume, from the start, without fade.
    /// </summary>
    bool Play(string name, float fadeInTime = 0f, float startAudioAt = 0f, float volume = 1f);
    bool PlayAt(string name, Vector3 position, float fadeInTime = 0f, float startAudioAt = 0f, float volume = 1f);
    /// <summary>
    /// This overload takes a Transform instead of a fixed position.
    /// </summary>
    bool PlayAt(string name, Transform trackedTarget, float fadeInTime = 0f, float startAudioAt = 0f, float volume = 1f);
    /// <summary>
    /// time is a double, the same type AudioSource.PlayScheduled takes.
    /// </summary>
    bool PlayScheduled(string name, double time, float fadeInTime = 0f, float startAudioAt = 0f, float volume = 1f);

    /// <summary>
    /// SingleInstance variants take interrupt, which defaults to false.
    /// </summary>
    bool PlaySingleInstance(string name, bool interrupt = false, float fadeInTime = 0f, float startAudioAt = 0f, float volume = 1f);
    bool PlaySingleInstanceAt(string name, Vector3 position, bool interrupt = false, float fadeInTime = 0f, float startAudioAt = 0f, float volume = 1f);
    bool PlayScheduledSingleInstance(string name, double scheduleTime, bool interrupt = false, float fadeInTime = 0f, float startAudioAt = 0f, float volume = 1f);

    /// <summary>
    /// Returns bool, while StopAll returns nothing.
    /// </summary>
    bool Stop(string name, float fadeOutTime = 0f);
    void StopAll(float fadeOutTime = 0f);

    bool Pause(string name);
    bool Resume(string name);

    float GetSingleInstanceTime(string name);
    float GetAudioItemLength(string name);
    bool IsInstancePlaying(string name);

    /// <summary>
    /// Mixers, snapshots and groups are all addressed by name strings.
    /// </summary>
    void SetSnapshot(string mixerName, string snapshotName, float fadeTime = 0f);
    void SetVolume(string mixerName, string audioMixerGroupName, float volume, float fadeTime = 0f);

    AudioListener SetAudioListener(Transform transform);
    AudioListener GetAudioListener();
}

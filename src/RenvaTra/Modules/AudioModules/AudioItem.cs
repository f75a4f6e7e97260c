using UnityEngine;

namespace RenvaTra.Modules.AudioModules
{
    /// <summary>
    /// A sound the audio module plays by this asset's name: one clip, or one picked at random from
    /// several.
    /// </summary>
    public class AudioItem : ScriptableObject
    {
        public AudioClip[] clips = new AudioClip[0];
    }
}

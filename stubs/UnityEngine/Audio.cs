// Stand-in for the Unity engine: audio clips.
namespace UnityEngine
{
    /// <summary>
    /// A sound of a set length in seconds.
    /// </summary>
    public class AudioClip : Object
    {
        public float length;
    }
}

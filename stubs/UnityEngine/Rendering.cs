// Stand-in for the Unity engine's rendering parts: particle systems, textures, renderers and layers.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public int width { get; internal set; }
        public int height { get; internal set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    /// <summary>
    /// Only the engine's built-in layers: the project names no layers of its own.
    /// </summary>
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }
}

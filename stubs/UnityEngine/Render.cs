// Stand-in for Unity: what the game's scripts call of rendering and sound. Nothing is drawn or
// heard; what is set is kept, and what played is listed for a host to print.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Mesh : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Projector : Behaviour
    {
        public Material material;
    }

    public class GUITexture : Behaviour
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Names of the sources played, in order, for a host to print.</summary>
        public static readonly List<string> played = new List<string>();

        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            played.Add(name);
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }
}

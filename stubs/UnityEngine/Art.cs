// Stand-in of the Unity engine for this project: blank art that keeps what is set (Sprite, Texture2D, Material, Shader, renderers, ParticleSystem, Halo). Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    /// <summary>A placeholder image: its name is what tells sprites apart.</summary>
    public class Sprite : Object { }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

        /// <summary>The shader of that name (every name exists here; the same name gives the same shader).</summary>
        public static Shader Find(string name)
        {
            lock (known)
            {
                if (!known.TryGetValue(name, out Shader s)) known[name] = s = new Shader { name = name };
                return s;
            }
        }
    }

    public class Material : Object
    {
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name; }
    }

    /// <summary>
    /// Reading material or materials gives this renderer its own copies of the shared materials
    /// the first time, as the engine does.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        Material[] shared = new Material[0];
        [NonSerialized] bool instanced;

        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    if (shared.Length == 0) shared = new[] { new Material(Shader.Find("Standard")) };
                    for (int i = 0; i < shared.Length; i++)
                        if (shared[i] != null) shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
                    instanced = true;
                }
                return (Material[])shared.Clone();
            }
            set { shared = (Material[])value.Clone(); instanced = true; }
        }

        public Material material { get { return materials[0]; } set { materials = new[] { value }; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class SkinnedMeshRenderer : Renderer { }

    /// <summary>No particles: it keeps whether it plays.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play(bool withChildren = true) { isPlaying = true; }
        public void Stop(bool withChildren = true) { isPlaying = false; }
    }

    /// <summary>The engine's glow behaviour; scripts reach it by name (GetComponent("Halo")).</summary>
    public class Halo : Behaviour { }
}

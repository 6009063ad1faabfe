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
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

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
    /// the first time, as the engine does; sharedMaterial(s) are the assets themselves.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        Material[] shared = new Material[0];
        [NonSerialized] bool instanced;

        /// <summary>Enabled on an active object (no camera culls here).</summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

        public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); instanced = false; } }
        public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { sharedMaterials = new[] { value }; } }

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
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public class SkinnedMeshRenderer : Renderer { }

    /// <summary>No particles: it keeps whether it plays.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play(bool withChildren = true) { isPlaying = true; }
        public void Stop(bool withChildren = true) { isPlaying = false; }
        public void Clear(bool withChildren = true) { }
    }

    /// <summary>The engine's glow behaviour; scripts reach it by name (GetComponent("Halo")).</summary>
    public class Halo : Behaviour { }
}

// Stand-in for the Unity engine (not Unity): textures, sprites, materials, renderers, audio and text assets (placeholders made with new).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Color color = Color.white;

        public Material(string name) { this.name = name; }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        bool ownMaterial;

        public Material sharedMaterial { get { return shared; } set { shared = value; ownMaterial = false; } }

        // The renderer's own copy, made on first access (as in Unity), so changes stay on this renderer.
        public Material material
        {
            get
            {
                if (!ownMaterial && shared != null)
                {
                    shared = new Material(shared) { name = shared.name + " (Instance)" };
                    ownMaterial = true;
                }
                return shared;
            }
            set { shared = value; ownMaterial = false; }
        }

        internal override void AfterClone() { ownMaterial = false; }
    }

    public class MeshRenderer : Renderer { }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float end = -1;

        public bool isPlaying { get { return Time.time < end; } }

        /// <summary>
        /// No sound is played here: isPlaying only stays true until clip.length seconds of game
        /// time after Play, and none of the loop, pause, pitch or Stop members of Unity's
        /// AudioSource exist.
        /// </summary>
        public void Play()
        {
            if (clip == null) return;
            end = Time.time + clip.length;
            if (Engine.Reporting(gameObject)) Engine.Line("[audio] " + clip.name);
        }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text ?? ""; }
        public string text { get { return content; } }
        public override string ToString() { return content; }
    }
}

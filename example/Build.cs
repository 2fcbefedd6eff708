/*
 * Creates the game objects that the scene builders assemble. Every UI helper goes through Panel,
 * which adds a RectTransform on the UI layer, and every world helper goes through World, which
 * sets a world position and a layer. Both rest on Obj for naming and parenting. The control
 * helpers (Button, Slider) add a component to a Panel and wire one UnityAction through Event. The
 * asset helpers make named textures, sprites, clips and materials.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace Example
{
    /// <summary>
    /// Makes the objects a scene holds: UI objects lie at screen pixels (x, y) with a size, world
    /// objects at world positions. Art is a blank placeholder named after what it shows.
    /// </summary>
    public static class Build
    {
        public static GameObject Obj(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            // Passing false keeps the local position, rotation and scale as they are rather than
            // preserving world placement, so callers that need a world or screen position set it
            // afterwards.
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static GameObject World(string name, Transform parent, Vector3 pos, int layer = 0)
        {
            GameObject go = Obj(name, parent);
            // Set after parenting, so pos is a world position whatever the parent's transform is.
            go.transform.position = pos;
            go.layer = layer;
            return go;
        }

        /// <summary>
        /// A UI object; with an image it is a raycast target, so the pointer is over it.
        /// </summary>
        public static GameObject Panel(string name, Transform parent, float x, float y, float w, float h, bool image = true)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.position = new Vector3(x, y, 0);
            ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
            // Layer 5 is Unity's built-in UI layer, and GameScene's main camera leaves it out of
            // its culling mask.
            go.layer = 5;
            if (image) go.AddComponent<Image>();
            return go;
        }

        public static GameObject Screen(string name, Transform parent, bool image = true)
        {
            // Centred at (960, 540) with size 1920 x 1080, the panel covers the whole 1920 x 1080
            // screen.
            return Panel(name, parent, 960, 540, 1920, 1080, image);
        }

        public static Canvas Canvas(string name)
        {
            // A full-screen Panel without an image, so the canvas object itself never catches the
            // pointer.
            GameObject go = Panel(name, null, 960, 540, 1920, 1080, false);
            Canvas c = go.AddComponent<Canvas>();
            c.renderMode = RenderMode.ScreenSpaceOverlay;
            return c;
        }

        public static TextMeshProUGUI Tmp(string name, Transform parent, float x, float y, string text = "")
        {
            // Every text box is a fixed 300 x 50 with no Image of its own.
            TextMeshProUGUI t = Panel(name, parent, x, y, 300, 50, false).AddComponent<TextMeshProUGUI>();
            t.text = text;
            return t;
        }

        public static Text Txt(string name, Transform parent, float x, float y, string text = "")
        {
            Text t = Panel(name, parent, x, y, 300, 50, false).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static UnityEvent Event(UnityAction action)
        {
            UnityEvent e = new UnityEvent();
            e.AddListener(action);
            return e;
        }

        /// <summary>
        /// An image button whose press calls the action.
        /// </summary>
        public static IButton Button(string name, Transform parent, float x, float y, UnityAction action, float w = 200, float h = 60)
        {
            GameObject go = Panel(name, parent, x, y, w, h);
            // The label sits at the button's own (x, y) and shows the button's name as its text,
            // so a button is found and read by that one name.
            Tmp("Label", go.transform, x, y, name);
            IButton b = go.AddComponent<IButton>();
            b.colorOver = new Color32(230, 230, 230, 255);
            b.colorDown = new Color32(180, 180, 180, 255);
            // The action goes on eventOnDown rather than on any release or click event.
            b.eventOnDown = Event(action);
            return b;
        }

        public static ISliderH Slider(string name, Transform parent, float x, float y, float lo, float hi, UnityAction action)
        {
            ISliderH s = Panel(name, parent, x, y, 400, 40).AddComponent<ISliderH>();
            s.loValue = lo;
            s.hiValue = hi;
            // The slider starts at its lower bound, and Commands' slide maps a target value across
            // this 400-pixel width.
            s.value = lo;
            s.eventOnChange = Event(action);
            return s;
        }

        public static Texture[] Textures(string prefix, int count)
        {
            Texture[] t = new Texture[count];
            // Names run from prefix 0 to prefix count-1: Textures("Player", 8) gives "Player 0" to
            // "Player 7", and a count of 0 gives an empty array.
            for (int i = 0; i < count; i++) t[i] = new Texture(prefix + " " + i);
            return t;
        }

        public static Sprite[] Sprites(string prefix, int count)
        {
            Sprite[] s = new Sprite[count];
            for (int i = 0; i < count; i++) s[i] = new Sprite(prefix + " " + i);
            return s;
        }

        public static AudioManager Audio(Transform parent)
        {
            GameObject go = Obj("AudioManager", parent);
            AudioManager a = go.AddComponent<AudioManager>();
            a.audioSourcePlayer = go.AddComponent<AudioSource>();
            a.audioDiceRoll = new AudioClip("Dice Roll");
            a.audioFireworks = new AudioClip("Fireworks");
            a.audioExplosion = new AudioClip("Explosion");
            a.audioSelect = new AudioClip("Select");
            return a;
        }

        /// <summary>
        /// A world object with a mesh and a box collider (a hex, a unit model, a unit icon).
        /// </summary>
        public static GameObject Solid(string name, Transform parent, Vector3 pos, Vector3 size, int layer, string texture)
        {
            GameObject go = World(name, parent, pos, layer);
            MeshRenderer m = go.AddComponent<MeshRenderer>();
            // Each object gets its own material named after it, carrying a texture named by the
            // texture argument.
            m.sharedMaterial = new Material(name);
            m.sharedMaterial.SetTexture("_MainTex", new Texture(texture));
            // The collider lets raycasts hit the object; its size is in local units, for example
            // 0.3 on each side for GameScene's unit templates.
            go.AddComponent<BoxCollider>().size = size;
            return go;
        }

        public static Camera Camera(string name, Transform parent, Vector3 pos, Vector3 euler, int mask)
        {
            GameObject go = World(name, parent, pos);
            go.transform.rotation = Quaternion.Euler(euler.x, euler.y, euler.z);
            Camera c = go.AddComponent<Camera>();
            // The mask is a set of layer bits: -1 renders every layer, and Commands' click picks a
            // camera by testing the clicked object's layer bit against this mask.
            c.cullingMask = mask;
            return c;
        }
    }
}

// Stand-in for the game engine's drawing, animation and sound parts (UnityEngine): Camera, sprites,
// textures with a real pixel buffer, SpriteRenderer, SpriteMask, Animator, AudioSource,
// ParticleSystem. Nothing is drawn or heard: AudioSource prints what it plays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public RenderTexture targetTexture;
        public static Camera main => Engine.AllLive().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        float UnitsPerPixel => orthographicSize * 2 / pixelHeight;
        /// <summary>
        /// Always maps as an unrotated orthographic camera, whatever orthographic holds, and
        /// WorldToScreenPoint does the same in reverse; Unity projects through the camera's
        /// rotation, and with perspective when orthographic is false.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (s.x - pixelWidth / 2f) * UnitsPerPixel, p.y + (s.y - pixelHeight / 2f) * UnitsPerPixel, p.z + s.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            return new Vector3((w.x - p.x) / UnitsPerPixel + pixelWidth / 2f, (w.y - p.y) / UnitsPerPixel + pixelHeight / 2f, w.z - p.z);
        }
        /// <summary>
        /// Does nothing, so targetTexture keeps no image, unlike Unity, which draws the camera's
        /// view into its target.
        /// </summary>
        public void Render() { }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }
    public class Font : Object { }
    public class AudioClip : Object { }
    public class Shader : Object { }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat { RGBA32 = 4, RGB24 = 3, ARGB32 = 5, RGBA = 4 }

    public class Texture2D : Texture
    {
        Color32[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color32[width * height]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color32[] GetPixels32() => (Color32[])pixels.Clone();
        public void SetPixels32(Color32[] colors) { pixels = (Color32[])colors.Clone(); }
        /// <summary>
        /// Does nothing here, where pixels are read straight from the array; Unity uploads the
        /// changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
        // Nothing is rendered: reading the active render target gives transparent pixels.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.clear);
        }
        /// <summary>The raw RGBA bytes with a small header; no real PNG encoder is needed here.</summary>
        public byte[] EncodeToPNG()
        {
            var bytes = new List<byte>(BitConverter.GetBytes(width)); bytes.AddRange(BitConverter.GetBytes(height));
            foreach (var p in pixels) bytes.AddRange(new[] { p.r, p.g, p.b, p.a });
            return bytes.ToArray();
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture.name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 offset) => offsets[name] = offset;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
    }

    public class Renderer : Component
    {
        [NonSerialized] bool on = true;
        public bool enabled { get => on; set => on = value; }
        public int sortingOrder;
        public int sortingLayerID;
        public string sortingLayerName = "Default";
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite;
        public struct Size { public float width, height; }
        /// <summary>The masked area in world units; its height can be set to raise or lower what shows.</summary>
        public Size maskSize = new Size { width = 1, height = 1 };
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        [NonSerialized] bool playing;
        [NonSerialized] float endsAt;
        public bool isPlaying => playing;
        public void Play() { playing = true; endsAt = loop ? float.MaxValue : Time.time + 1; Console.WriteLine("audio: play " + clip?.name); }
        /// <summary>
        /// The delay is ignored and the clip starts at once, unlike Unity, which waits the given
        /// number of seconds first.
        /// </summary>
        public void PlayDelayed(float delay) => Play();
        public void Stop() { if (playing) Console.WriteLine("audio: stop " + clip?.name); playing = false; }
        // A placeholder clip lasts one second.
        internal override void EngineUpdate(float dt) { if (playing && Time.time >= endsAt) playing = false; }
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
        public string stringParameter;
        public int intParameter;
        public float floatParameter;
        public Object objectReferenceParameter;
    }

    public class AnimationClip : Object
    {
        public float length = 1;
        internal List<AnimationEvent> eventList = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent e) => eventList.Add(e);
        public AnimationEvent[] events => eventList.ToArray();
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
        [NonSerialized] string state;
        [NonSerialized] float normalizedTime;
        /// <summary>
        /// Jumps to the new state at once and ignores transition and layer, unlike Unity, which
        /// blends into the state over the transition time; here time defaults to 0 where Unity's
        /// default offset is negative infinity.
        /// </summary>
        public void CrossFade(string stateName, float transition, int layer = -1, float time = 0) { state = stateName; normalizedTime = time; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state, normalizedTime = normalizedTime };
        AnimationClip Clip => runtimeAnimatorController?.animationClips.FirstOrDefault(c => c != null && c.name == state);
        internal override void EngineUpdate(float dt)
        {
            if (state == null) return;
            AnimationClip clip = Clip;
            float length = clip != null && clip.length > 0 ? clip.length : 1;
            float before = normalizedTime * length;
            normalizedTime += dt * speed / length;
            float after = normalizedTime * length;
            if (clip == null) return;
            int loopsBefore = (int)Math.Floor(before / length), loopsAfter = (int)Math.Floor(after / length);
            foreach (var e in clip.eventList)
                for (int k = loopsBefore; k <= loopsAfter; k++)
                {
                    float at = k * length + e.time;
                    if (at > before && at <= after + 1e-5f) foreach (var c in gameObject.components.ToArray()) Engine.Send(c, e.functionName, e);
                }
        }
    }
}

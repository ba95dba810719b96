// Stand-in for the Unity engine's assets and built-in components (text, textures, audio,
// animation, renderers, cameras, GUI textures, particles): each keeps its state; nothing is drawn
// or heard. An animation plays for its clip's length on the simulated clock.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] data;
        public TextAsset(byte[] data) { this.data = data; }
        public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
    }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextureFormat { ARGB32, RGB24, RGBA32 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        public void SetPixel(int x, int y, Color c) { }
        public Color GetPixel(int x, int y) { return Color.clear; }
        public void Apply() { }
        public bool LoadImage(byte[] data) { return true; }
    }

    public class RenderTexture : Texture { }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
        public bool isSupported { get { return true; } }
    }

    public class Material : Object
    {
        Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material m) { shader = m.shader; mainTexture = m.mainTexture; color = m.color; }
        public Material() { }
        public Texture mainTexture;
        public Color color = Color.white;
        public void SetTexture(string name, Texture t) { props[name] = t; if (name == "_MainTex") mainTexture = t; }
        public Texture GetTexture(string name) { object v; return props.TryGetValue(name, out v) ? v as Texture : null; }
        public void SetFloat(string name, float v) { props[name] = v; }
        public float GetFloat(string name) { object v; return props.TryGetValue(name, out v) ? (float)v : 0f; }
        public void SetColor(string name, Color c) { props[name] = c; if (name == "_Color") color = c; }
        public Color GetColor(string name) { object v; return props.TryGetValue(name, out v) ? (Color)v : name == "_Color" ? color : Color.white; }
        public bool HasProperty(string name) { return true; }
    }

    public class Font : Object { }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(), hover = new GUIStyleState();
        public int fontSize;
        public Font font;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap;
        public static GUIStyle none { get { return new GUIStyle(); } }
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { normal = other.normal; fontSize = other.fontSize; font = other.font; alignment = other.alignment; }
    }

    public class AudioClip : Object
    {
        public float length { get { return 1f; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public float volume = 1f, pitch = 1f;
        float startedAt = -1f;
        bool paused;
        public bool isPlaying { get { return startedAt >= 0 && !paused && (loop || Time.time - startedAt < (clip == null ? 0f : clip.length)); } }
        public void Play() { startedAt = Time.time; paused = false; }
        public void Play(ulong delay) { Play(); }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volume) { }
        public void Stop() { startedAt = -1f; }
        public void Pause() { paused = true; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer, StopAll }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f, weight = 1f, normalizedSpeed = 1f;
        public WrapMode wrapMode;
        public bool enabled;
        internal float startedAt = -1f;
        public float length { get { return clip == null ? 1f : clip.length; } }
        public float time
        {
            get { return startedAt < 0 ? 0 : (Time.time - startedAt) * speed; }
            set { startedAt = Time.time - (speed == 0 ? 0 : value / speed); }
        }
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
        internal bool playing
        {
            get { return startedAt >= 0 && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || speed <= 0 || time < length); }
        }
    }

    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        public WrapMode wrapMode;
        public bool playAutomatically = true;
        string current;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s))
                    states[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name }, wrapMode = wrapMode };
                return s;
            }
        }
        public System.Collections.IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
        public bool Play() { return Play(current ?? (clip != null ? clip.name : "Default")); }
        public bool Play(string name)
        {
            foreach (AnimationState s in states.Values) s.startedAt = -1f;
            current = name;
            this[name].startedAt = Time.time;
            return true;
        }
        public bool Play(string name, PlayMode mode) { return Play(name); }
        public bool Play(PlayMode mode) { return Play(); }
        public void CrossFade(string name) { Play(name); }
        public void CrossFade(string name, float fade) { Play(name); }
        public void Stop() { foreach (AnimationState s in states.Values) s.startedAt = -1f; }
        public void Stop(string name) { this[name].startedAt = -1f; }
        public void Rewind() { }
        public void Rewind(string name) { }
        public void Sample() { }
        public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.playing) return true; return false; } }
        public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.playing; }
        public AnimationClip GetClip(string name) { return this[name].clip; }
        public void AddClip(AnimationClip c, string name) { this[name].clip = c ?? new AnimationClip { name = name }; }
        public int GetClipCount() { return states.Count; }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
        public float length;
        public bool IsName(string name) { return false; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public float playbackTime;
        public void StartPlayback() { }
        public void StopPlayback() { }
        public void Play(string name) { }
        public void SetTrigger(string name) { }
        public void SetBool(string name, bool v) { }
        public void SetFloat(string name, float v) { }
        public void SetInteger(string name, int v) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { normalizedTime = 1f, length = 1f }; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] _materials;
        public Material[] materials
        {
            get { if (_materials == null) _materials = new[] { new Material() }; return _materials; }
            set { _materials = value; }
        }
        public Material material { get { return materials[0]; } set { materials[0] = value; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        public bool castShadows, receiveShadows;
        public bool isVisible { get { return enabled; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class LineRenderer : Renderer { }
    public class TrailRenderer : Renderer { public float time; }
    public class ParticleRenderer : Renderer { }

    public class Mesh : Object { }
    public class MeshFilter : Component { public Mesh mesh, sharedMesh; }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth, aspect = 16f / 9f;
        public bool orthographic;
        public int cullingMask = -1;
        public Color backgroundColor;
        public CameraClearFlags clearFlags;
        public RenderTexture targetTexture;
        public Rect rect = new Rect(0, 0, 1, 1);
        public static Camera main
        {
            get
            {
                GameObject g = GameObject.FindGameObjectsWithTag("MainCamera").Length > 0 ? GameObject.FindGameObjectWithTag("MainCamera") : null;
                return g == null ? null : g.GetComponent<Camera>();
            }
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = transform.InverseTransformPoint(p);
            float s = v.z <= 0.01f ? 1f : 1f / (v.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad));
            return new Vector3(Screen.width / 2f + v.x * s * Screen.height / 2f, Screen.height / 2f + v.y * s * Screen.height / 2f, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.TransformPoint(new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z)); }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(transform.position, transform.forward); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public class Light : Behaviour { public float intensity = 1f; public Color color = Color.white; }

    public class GUIElement : Behaviour { }
    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = Color.gray;
        public Rect pixelInset;
        public bool HitTest(Vector3 p) { return pixelInset.Contains(p); }
    }
    public class GUIText : GUIElement
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true, enabled = true;
        public float minSize, maxSize, minEnergy, maxEnergy, minEmission, maxEmission;
        public void Emit() { }
        public void ClearParticles() { }
    }
    public class ParticleAnimator : Component
    {
        public bool autodestruct, doesAnimateColor;
        public Vector3 force;
        public Color[] colorAnimation = new Color[5];
    }
    public class ParticleSystem : Component
    {
        public bool loop = true, playOnAwake = true;
        public bool enableEmission = true;
        bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Clear() { }
    }
}

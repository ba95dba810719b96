// Stand-in for the Unity engine's assets and built-in components (text, textures, audio,
// animation, renderers, cameras, GUI textures, particles): each keeps its state; nothing is drawn
// or heard. An animation plays for its clip's length on the simulated clock.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] data;
        public TextAsset(byte[] data) { this.data = data; }
        public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture { }

    public class Shader : Object
    {
        /// <summary>
        /// Always true in this stub, while Unity answers whether the shader can run on the device's
        /// graphics.
        /// </summary>
        public bool isSupported { get { return true; } }
    }

    public class Material : Object
    {
        Dictionary<string, object> props = new Dictionary<string, object>();
        /// <summary>
        /// The shader is ignored in this stub, unlike Unity, where a new material uses the shader
        /// it is given.
        /// </summary>
        public Material(Shader shader) { }
        public Material() { }
        public Texture mainTexture;
        public Color color = Color.white;
        public void SetTexture(string name, Texture t) { props[name] = t; if (name == "_MainTex") mainTexture = t; }
        public void SetFloat(string name, float v) { props[name] = v; }
        public void SetColor(string name, Color c) { props[name] = c; if (name == "_Color") color = c; }
        public Color GetColor(string name) { object v; return props.TryGetValue(name, out v) ? (Color)v : name == "_Color" ? color : Color.white; }
        /// <summary>
        /// Always true in this stub, while Unity answers whether the material's shader declares the
        /// property.
        /// </summary>
        public bool HasProperty(string name) { return true; }
    }

    public class Font : Object { }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public Font font;
        public TextAnchor alignment;
        public static GUIStyle none { get { return new GUIStyle(); } }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip is one second long in this stub, so a source that does not loop stops
        /// counting as playing one second after Play; Unity gives the clip's real length.
        /// </summary>
        public float length { get { return 1f; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        float startedAt = -1f;
        bool paused;
        public bool isPlaying { get { return startedAt >= 0 && !paused && (loop || Time.time - startedAt < (clip == null ? 0f : clip.length)); } }
        public void Play() { startedAt = Time.time; paused = false; }
        public void Stop() { startedAt = -1f; }
        public void Pause() { paused = true; }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public float speed = 1f;
        public WrapMode wrapMode;
        internal float startedAt = -1f;
        public float length { get { return clip == null ? 1f : clip.length; } }
        public float time
        {
            get { return startedAt < 0 ? 0 : (Time.time - startedAt) * speed; }
            // With speed 0 the start is set to now, so time then reads 0 whatever value was set,
            // while in Unity a set time stays put when speed is 0.
            set { startedAt = Time.time - (speed == 0 ? 0 : value / speed); }
        }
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
        string current;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s))
                    states[name] = s = new AnimationState { clip = new AnimationClip { name = name }, wrapMode = wrapMode };
                return s;
            }
        }
        public System.Collections.IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
        /// <summary>
        /// This stub replays the last name played before it turns to the default clip, while
        /// Unity's Play() plays the default clip.
        /// </summary>
        public bool Play() { return Play(current ?? (clip != null ? clip.name : "Default")); }
        public bool Play(string name)
        {
            foreach (AnimationState s in states.Values) s.startedAt = -1f;
            current = name;
            this[name].startedAt = Time.time;
            // Always true here, even for a name with no clip, while Unity answers false when
            // nothing could be played.
            return true;
        }
        public void Stop() { foreach (AnimationState s in states.Values) s.startedAt = -1f; }
        public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.playing) return true; return false; } }
        public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.playing; }
        public AnimationClip GetClip(string name) { return this[name].clip; }
        public void AddClip(AnimationClip c, string name) { this[name].clip = c ?? new AnimationClip { name = name }; }
    }

    public struct AnimatorStateInfo { }

    public class Animator : Behaviour
    {
        public float playbackTime;
        /// <summary>
        /// Both calls are empty in this stub, while Unity switches the Animator into and out of
        /// playback mode, where playbackTime takes effect.
        /// </summary>
        public void StartPlayback() { }
        public void StopPlayback() { }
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
    }
    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, farClipPlane = 1000f, orthographicSize = 5f;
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
    }

    public class GUIElement : Behaviour { }
    public class GUITexture : GUIElement { }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }
    public class ParticleAnimator : Component
    {
        public Vector3 force;
    }
}

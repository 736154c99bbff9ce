// Stand-in for the Unity engine's cameras, renderers, materials, animation and audio. Nothing is
// drawn or heard: renderers and materials keep the values set on them; Animation, Animator and
// AudioSource play a named clip for its length (1 s unless the prefab says otherwise), then stop
// or go on to the queued clip; Camera does the projection math.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored in this stub: AddComponent adds nothing extra. In Unity,
        /// adding a script with this attribute also adds the required component when it is missing.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }

    public class Material : Object
    {
        public Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Dictionary<string, float> floats = new Dictionary<string, float>();
        public Texture mainTexture;

        public Material() { }

        public Material(Material source)
        {
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            mainTexture = source.mainTexture;
            name = source.name;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string property, Color value) { colors[property] = value; }

        public Color GetColor(string property)
        {
            Color c;
            return colors.TryGetValue(property, out c) ? c : Color.white;
        }

        public void SetFloat(string property, float value) { floats[property] = value; }

        public float GetFloat(string property)
        {
            float f;
            return floats.TryGetValue(property, out f) ? f : 0f;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();

        /// <summary>As in Unity, the first use gives this renderer its own copy of the material.</summary>
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    instanced = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                instanced = true;
            }
        }

        bool instanced;

    }

    public class MeshRenderer : Renderer { }

    public static class RenderSettings
    {
        public static Color fogColor = Color.gray;
        public static Material skybox;
    }

    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot) { }
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    /// <summary>The clips a component plays, each for its length; shared by Animation, Animator and AudioSource.</summary>
    [Serializable]
    public class ClipPlayer : ICloneable
    {
        public Dictionary<string, float> lengths = new Dictionary<string, float>();
        public bool loop;
        string current;
        float started;
        readonly Queue<string> queued = new Queue<string>();

        /// <summary>A copy for an instantiated object: the same clips, nothing playing.</summary>
        public object Clone() { return new ClipPlayer { lengths = new Dictionary<string, float>(lengths), loop = loop }; }

        public float Length(string clip)
        {
            float l;
            return clip != null && lengths.TryGetValue(clip, out l) ? l : 1f;
        }

        public string Current
        {
            get
            {
                while (current != null && !loop && Time.time - started >= Length(current))
                {
                    started += Length(current);
                    current = queued.Count > 0 ? queued.Dequeue() : null;
                }
                return current;
            }
        }

        /// <summary>0..1 while the clip plays; 1 once it has played (or never started).</summary>
        public float Progress(string clip)
        {
            if (Current != clip) return lastPlayed == clip || Current == null ? 1f : 0f;
            return Mathf.Clamp01((Time.time - started) / Length(clip));
        }

        string lastPlayed;

        public void Play(string clip)
        {
            lastPlayed = clip;
            queued.Clear();
            current = clip;
            started = Time.time;
        }

        public void Queue(string clip)
        {
            if (Current == null) Play(clip);
            else queued.Enqueue(clip);
        }

        public void Stop()
        {
            queued.Clear();
            current = null;
        }
    }

    public class AnimationState
    {
        readonly Animation holder;
        readonly string clip;

        internal AnimationState(Animation holder, string clip)
        {
            this.holder = holder;
            this.clip = clip;
        }

        public string name { get { return clip; } }
        public float length { get { return holder.player.Length(clip); } }

        /// <summary>How far the clip has played: 0 at its start, 1 at its end (and after).</summary>
        public float normalizedTime { get { return holder.player.Progress(clip); } }
    }

    public class Animation : Behaviour
    {
        public AnimationState this[string name] { get { return new AnimationState(this, name); } }

        public ClipPlayer player = new ClipPlayer();
        public string clip;
        public WrapMode wrapMode;

        public bool isPlaying { get { return player.Current != null; } }

        public bool IsPlaying(string name) { return player.Current == name; }

        public bool Play() { return Play(clip); }

        /// <summary>
        /// Any name plays here, and the result is always true; Unity returns false when no clip of
        /// that name is on the Animation.
        /// </summary>
        public bool Play(string name)
        {
            player.loop = wrapMode == WrapMode.Loop;
            player.Play(name);
            return true;
        }

        public bool Play(string name, PlayMode mode) { return Play(name); }

        public void CrossFade(string name) { Play(name); }

        /// <summary>
        /// The fade length and play mode are ignored in this stub: the clip starts at once with no
        /// blend, unlike Unity, which fades weights over fadeLength seconds.
        /// </summary>
        public void CrossFade(string name, float fadeLength) { Play(name); }

        public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name); }

        public void CrossFadeQueued(string name, float fadeLength, QueueMode queue, PlayMode mode)
        {
            if (queue == QueueMode.PlayNow) Play(name);
            else player.Queue(name);
        }

        public void Stop() { player.Stop(); }

        public void Stop(string name) { if (player.Current == name) player.Stop(); }
    }

    public class Animator : Behaviour
    {
        public ClipPlayer player = new ClipPlayer();
        public bool applyRootMotion;
        public bool isHuman;

        public string state { get { return player.Current; } }

        public void Play(string stateName) { player.Play(stateName); }

        public void Play(string stateName, int layer) { player.Play(stateName); }

        /// <summary>
        /// The layer and normalizedTime are ignored here, so the state always starts from its
        /// beginning; Unity starts it at the given normalized time on that layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { player.Play(stateName); }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        public ClipPlayer player = new ClipPlayer();

        /// <summary>Takes effect at once, on a clip that is playing too.</summary>
        public bool loop { get { return player.loop; } set { player.loop = value; } }

        string ClipName { get { return clip == null ? "" : clip.name; } }

        public bool isPlaying { get { return player.Current != null; } }

        public void Play()
        {
            if (clip != null) player.lengths[ClipName] = clip.length;
            player.Play(ClipName);
        }

        /// <summary>
        /// The delay is ignored in this stub and the clip starts at once, unlike Unity, which
        /// delays playback by that many samples.
        /// </summary>
        public void Play(ulong delay) { Play(); }

        public void Stop() { player.Stop(); }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, depth;

        /// <summary>The camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return EngineHost.ActiveComponents<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        float Focal { get { return 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f); } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformDirection(position - transform.position);
            if (Mathf.Abs(p.z) < 1e-6f) p.z = 1e-6f;
            float x = p.x * Focal / aspect / p.z, y = p.y * Focal / p.z;
            return new Vector3((x + 1f) / 2f, (y + 1f) / 2f, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x * 2f - 1f) * aspect / Focal, (position.y * 2f - 1f) / Focal, 1f) * position.z;
            return transform.position + transform.TransformDirection(local);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            // The ray starts at the camera position in this stub; in Unity the ray from
            // ScreenPointToRay starts on the near clip plane.
            return new Ray(transform.position, far - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, 0f));
        }
    }
}

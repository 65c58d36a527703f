// Stand-in for the Unity engine's built-in components (no drawing, no sound): animation states,
// box triggers, camera, audio, renderer, and the UI's Text and Image.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationClip : Object { }

    public sealed class AnimationState
    {
        public string name;
        public WrapMode wrapMode;
        public float speed = 1f;
        public float time;
        public float length = 1f;
        internal bool playing;
        internal readonly AnimationClip clip = new AnimationClip();
    }

    /// <summary>Named states made on first use (1 s long unless the scene sets another length);
    /// one plays at a time, and PlayQueued ones follow when a Once state ends.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        readonly Queue<string> queue = new Queue<string>();
        public AnimationClip clip;

        /// <summary>
        /// In this stub, a name with no state yet creates a new 1 s state and returns it. Unity
        /// returns null for an animation state that does not exist.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState s))
                    states[name] = s = new AnimationState { name = name, clip = { name = name } };
                return s;
            }
        }

        public AnimationClip GetClip(string name) => this[name].clip;
        public bool isPlaying => Playing() != null;
        public bool IsPlaying(string name) => this[name].playing;

        AnimationState Playing()
        {
            foreach (AnimationState s in states.Values)
                if (s.playing) return s;
            return null;
        }

        public void Play(string name)
        {
            AnimationState s = this[name];
            foreach (AnimationState other in states.Values)
                if (other != s) { other.playing = false; other.time = 0; }
            queue.Clear();
            s.playing = true;
        }

        public void PlayQueued(string name)
        {
            if (isPlaying) queue.Enqueue(name); else Play(name);
        }

        public void Stop()
        {
            foreach (AnimationState s in states.Values) { s.playing = false; s.time = 0; }
            queue.Clear();
        }

        internal void Tick(float seconds)
        {
            AnimationState s = Playing();
            if (s == null) return;
            s.time += seconds * s.speed;
            if (s.time < s.length) return;
            if (s.wrapMode == WrapMode.Loop) { s.time %= s.length; return; }
            s.playing = false;
            s.time = 0;
            // Nothing else plays now, so the next queued state simply starts.
            if (queue.Count > 0) this[queue.Dequeue()].playing = true;
        }
    }

    public class Collider : Behaviour { }

    /// <summary>World bounds from the transform's position and scale.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public bool isTrigger;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 s = Vector3.Scale(size, scale);
                return new Bounds(transform.position + Vector3.Scale(center, scale),
                    new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class Rigidbody : Component { }

    public class Collision { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
    }

    /// <summary>State only: a clip that does not loop stops after its length (1 s by default).</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool loop;
        public float length = 1f;
        double startedAt = double.NaN;

        public bool isPlaying => !double.IsNaN(startedAt) && (loop || Engine.time - startedAt < length);
        public void Play() => startedAt = Engine.time;
        public void Stop() => startedAt = double.NaN;
    }

    public class Material
    {
        public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    /// <summary>Its bounds are the transform's position and scale.</summary>
    public class Renderer : Component
    {
        public Material[] materials = new Material[0];
        /// <summary>
        /// Here the bounds take the object as a unit box sized by its lossy scale. Unity takes a
        /// renderer's bounds from its mesh or sprite.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class GUITexture : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour { }
}

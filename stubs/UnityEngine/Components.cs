// Stand-in for the Unity engine (not Unity's code): the built-in components the scripts use.
// Nothing is drawn: renderers keep what a renderer would show, the camera maps screen to world,
// audio plays for its clip's length of game time, colliders report world bounds.
using System;
using System.Linq;

namespace UnityEngine.Events
{
    /// <summary>
    /// Built-in components keep the values scripts set and work out only what scripts read back:
    /// how the camera maps between screen and world, whether a sound is still playing, and each
    /// collider's world bounds.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine
{
    // orthographic, 16:9, 1920 by 1080 pixels
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;
        public int pixelWidth = 1920, pixelHeight = 1080;

        // the active camera tagged MainCamera
        public static Camera main
        {
            get
            {
                // Any Camera on an active object tagged MainCamera counts, even a disabled one;
                // Unity also requires the Camera to be enabled.
                return Engine.objects.Where(o => o.tag == "MainCamera" && o.inScene && o.activeInHierarchy)
                    .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            // The camera's rotation is ignored here; Unity maps through the camera's full
            // transform.
            return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            return new Vector3(((w.x - p.x) / (2 * orthographicSize * aspect) + 0.5f) * pixelWidth,
                ((w.y - p.y) / (2 * orthographicSize) + 0.5f) * pixelHeight, w.z - p.z);
        }
    }

    // the host creates clips with a name and a length in seconds
    public class AudioClip : Object
    {
        public readonly float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        float startedAt = float.NegativeInfinity;

        public bool isPlaying
        {
            get { return clip != null && gameObject.activeInHierarchy && Time.time < startedAt + clip.length; }
        }

        public void Play()
        {
            startedAt = Time.time;
            if (Engine.SoundPlayed != null) Engine.SoundPlayed(this);
        }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Animator : Behaviour
    {
        public string state;

        /// <summary>
        /// Only the name is stored and the layer is ignored; no state machine runs, unlike Unity's
        /// Animator.
        /// </summary>
        public void Play(string stateName, int layer = -1) { state = stateName; }
    }

    public class Renderer : Component
    {
        public Material material;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        public bool receiveShadows = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public bool flipX;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public float startWidth = 1, endWidth = 1;
        public Color startColor = Color.white, endColor = Color.white;

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue);
                foreach (int sx in new[] { -1, 1 })
                    foreach (int sy in new[] { -1, 1 })
                    {
                        Vector3 c = transform.TransformPoint(new Vector3(offset.x + sx * size.x / 2, offset.y + sy * size.y / 2));
                        min = new Vector3(Math.Min(min.x, c.x), Math.Min(min.y, c.y));
                        max = new Vector3(Math.Max(max.x, c.x), Math.Max(max.y, c.y));
                    }
                return new Bounds(min, max);
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 c = transform.TransformPoint(offset), s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                return new Bounds(c - new Vector3(r, r), c + new Vector3(r, r));
            }
        }
    }
}

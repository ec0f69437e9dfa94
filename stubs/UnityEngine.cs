// Plain stand-in for the Unity engine (UnityEngine): only the objects, components and values that
// src/, example/ and the tests call, behaving as ../shared/ENGINE.md says. It is not Unity: no
// physics, cameras, rendering or sound. The Player class beside it runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering { }
namespace UnityEngine.Serialization { }
namespace UnityEngine.UIElements { }

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Here this is true for any non-null reference. Unity also gives false once the object has
        /// been destroyed.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;

        /// <summary>
        /// This stub casts the original to GameObject, so only GameObjects can be copied. Unity
        /// also accepts a component and returns the matching component on the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
            => (T)(Object)Player.Copy((GameObject)(Object)original, null);
    }

    public sealed class GameObject : Object
    {
        public readonly Transform transform;
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Player.roots.Add(transform);
        }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
            => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            var wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy)
            {
                Player.Refresh(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            Player.Fill(component);
            components.Add(component);
            Player.Refresh(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>(bool includeInactive = false)
            => transform.GetComponentInChildren<T>(includeInactive);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public bool CompareTag(string tag) => gameObject.tag == tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false)
            => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
            => Player.Tree(gameObject)
                .Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<T>())
                .ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// These are plain fields that no parent affects. Unity's position and eulerAngles are
        /// world values composed through the parents.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public void SetParent(Transform newParent)
        {
            (parent?.children ?? Player.roots).Remove(this);
            parent = newParent;
            (parent?.children ?? Player.roots).Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public void StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Player.StopCoroutines(this);
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Color color = Color.white;
        internal bool visible = true;
    }

    public class Collider2D : Behaviour { }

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
        private float endTime = -1;

        public bool isPlaying => Time.time < endTime;

        public void Play()
        {
            endTime = Time.time + clip.length;
            Sound(clip);
        }

        public void Stop() => endTime = -1;

        public void PlayOneShot(AudioClip oneShot) => Sound(oneShot);

        void Sound(AudioClip played)
            => Console.WriteLine(FormattableString.Invariant($"sound: {played.name} at volume {volume} ({name})"));
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
        public static Color gray => new Color(.5f, .5f, .5f);
        public static Color green => new Color(0, 1, 0);

        public static void RGBToHSV(Color c, out float h, out float s, out float v)
        {
            v = Math.Max(c.r, Math.Max(c.g, c.b));
            var range = v - Math.Min(c.r, Math.Min(c.g, c.b));
            s = v == 0 ? 0 : range / v;
            h = range == 0 ? 0
                : v == c.r ? ((c.g - c.b) / range + 6) % 6
                : v == c.g ? (c.b - c.r) / range + 2
                : (c.r - c.g) / range + 4;
            h /= 6;
        }

        public static Color HSVToRGB(float h, float s, float v)
        {
            float channel(float n)
            {
                var k = (n + h * 6) % 6;
                return v - v * s * Math.Max(0, Math.Min(k, Math.Min(4 - k, 1)));
            }
            return new Color(channel(5), channel(3), channel(1));
        }

        public override string ToString() => FormattableString.Invariant($"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})");
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        private readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
            => new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

        /// <summary>
        /// This stub interpolates in straight lines between keys and assumes they are sorted by
        /// time. Unity follows each key's tangents, so only curves with linear tangents, such as
        /// the ones Linear builds, give the same values.
        /// </summary>
        public float Evaluate(float time)
        {
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    var from = keys[i - 1];
                    return from.value + (keys[i].value - from.value) * (time - from.time) / (keys[i].time - from.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public static class Mathf
    {
        public static float Min(float a, float b) => Math.Min(a, b);

        public static float Sign(float f) => f >= 0 ? 1 : -1;
    }

    public static class Random
    {
        private static readonly System.Random source = new System.Random();

        // Both ends included, as Unity's float Range does.
        public static float Range(float min, float max)
            => min + (max - min) * source.Next(int.MaxValue) / (float)(int.MaxValue - 1);
    }

    public static class Time
    {
        /// <summary>
        /// This is a fixed step of 1/60 s. Unity's deltaTime is the measured length of the last
        /// frame.
        /// </summary>
        public const float deltaTime = 1 / 60f;

        public static float time { get; internal set; }
    }

    public enum KeyCode { Return, Space, Escape }

    public static class Input
    {
        internal static KeyCode? key;
        internal static bool click;

        public static bool anyKeyDown => key != null || click;

        public static bool GetKeyDown(KeyCode code) => key == code;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute { }
}

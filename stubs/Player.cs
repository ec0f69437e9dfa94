// Plain stand-in for the Unity player that hosts the game: it registers and loads scenes by name,
// runs the frames (lifecycle messages, coroutines, tweens, visibility), delivers typed clicks,
// hovers and keys, and prints the screen. It is not Unity; example/ and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static bool building;
        private static string sceneToLoad;
        private static int frame;
        private static Action pointer;
        private static GameObject hovered;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float resumeTime;
        }

        public static void Register(string name, Action build) => scenes[name] = build;

        /// <summary>
        /// Replaces every object with the scene built by the registered builder; Awake and OnEnable
        /// wait until the builder has set the fields, then run in hierarchy order.
        /// </summary>
        public static void Load(string name)
        {
            roots.Clear();
            routines.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            hovered = null;
            building = true;
            scenes[name]();
            building = false;
            foreach (var root in roots.ToList())
            {
                Refresh(root.gameObject);
            }
        }

        internal static void RequestLoad(string name) => sceneToLoad = name;

        public static void Frame()
        {
            frame++;
            // Every frame here advances Time.time by exactly Time.deltaTime, so time equals frame
            // times deltaTime. Unity measures each real frame instead, so waits and tweens here
            // end on fixed frames.
            Time.time = frame * Time.deltaTime;

            // Start runs before the first Update and before the input that Update would see, as
            // Unity runs every pending Start before the frame's updates.
            void run(bool update)
            {
                foreach (var behaviour in Objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                {
                    if (behaviour.live && behaviour.enabled && !behaviour.started)
                    {
                        behaviour.started = true;
                        Message(behaviour, "Start");
                    }
                    if (update && behaviour.live && behaviour.enabled)
                    {
                        Message(behaviour, "Update");
                    }
                }
            }
            run(false);
            var input = pointer;
            pointer = null;
            input?.Invoke();
            run(true);

            foreach (var routine in routines.ToList())
            {
                if (routines.Contains(routine) && frame > routine.frame && Time.time >= routine.resumeTime)
                {
                    Step(routine);
                }
            }

            DG.Tweening.DOTween.Step(Time.deltaTime);

            foreach (var sprite in Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<SpriteRenderer>()).ToList())
            {
                var p = sprite.transform.position;
                // Visibility here is a fixed box on the sprite's position, with x at most 8.9 and
                // y at most 5 in absolute value, ignoring the sprite's size and any camera. Unity
                // judges it from the renderer's bounds against every camera. Only a change from
                // visible to hidden sends OnBecameInvisible.
                var visible = Math.Abs(p.x) <= 8.9f && Math.Abs(p.y) <= 5;
                if (sprite.visible && !visible)
                {
                    sprite.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => Message(b, "OnBecameInvisible"));
                }
                sprite.visible = visible;
            }

            Input.key = null;
            Input.click = false;
            if (sceneToLoad != null)
            {
                var name = sceneToLoad;
                sceneToLoad = null;
                Load(name);
            }
        }

        public static void Click(string name)
        {
            Input.click = true;
            pointer = () => Handle<IPointerClickHandler>(Target(name), h => h.OnPointerClick(new PointerEventData()));
            Frame();
        }

        public static void Hover(string name)
        {
            pointer = () =>
            {
                var target = Target(name);
                if (target != hovered)
                {
                    Handle<IPointerExitHandler>(hovered, h => h.OnPointerExit(new PointerEventData()));
                    Handle<IPointerEnterHandler>(target, h => h.OnPointerEnter(new PointerEventData()));
                    hovered = target;
                }
            };
            Frame();
        }

        public static void Key(KeyCode key)
        {
            Input.key = key;
            Frame();
        }

        public static void Wait(float seconds)
        {
            for (int i = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime)); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>
        /// The active objects in hierarchy order, indented, with what each shows.
        /// </summary>
        public static string Show()
        {
            var text = new StringBuilder();
            void print(Transform t, int depth)
            {
                if (!t.gameObject.activeSelf)
                {
                    return;
                }
                text.Append(' ', depth * 2).Append(t.name);
                foreach (var c in t.gameObject.components)
                {
                    text.Append(c switch
                    {
                        SpriteRenderer r => $" sprite {(r.enabled ? "on" : "off")} {r.color}",
                        TMPro.TextMeshProUGUI line => $" text \"{line.text}\" {line.color}",
                        UI.Graphic graphic => $" image {graphic.color}",
                        Collider2D collider => $" collider {(collider.enabled ? "on" : "off")}",
                        _ => "",
                    });
                }
                if (!t.position.Equals(Vector3.zero))
                {
                    text.Append($" position {t.position}");
                }
                if (!t.localScale.Equals(Vector3.one))
                {
                    text.Append($" scale {t.localScale}");
                }
                if (!t.eulerAngles.Equals(Vector3.zero))
                {
                    text.Append($" angle {t.eulerAngles}");
                }
                text.AppendLine();
                foreach (Transform child in t)
                {
                    print(child, depth + 1);
                }
            }
            roots.ToList().ForEach(r => print(r, 0));
            return text.ToString();
        }

        /// <summary>
        /// Every object of the scene, active or not, in hierarchy order.
        /// </summary>
        public static IEnumerable<GameObject> Objects => roots.ToList().SelectMany(r => Tree(r.gameObject));

        internal static IEnumerable<GameObject> Tree(GameObject go)
            => new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        /// <summary>
        /// Runs Awake (once) and OnEnable for behaviours that have become active, and stops the
        /// coroutines of those that no longer are. Nothing runs while a scene is being built.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            if (building)
            {
                return;
            }
            foreach (var g in Tree(go))
            {
                foreach (var behaviour in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (behaviour.live && !g.activeInHierarchy)
                    {
                        behaviour.live = false;
                        StopCoroutines(behaviour);
                    }
                    else if (!behaviour.live && g.activeInHierarchy)
                    {
                        behaviour.live = true;
                        if (!behaviour.awoken)
                        {
                            behaviour.awoken = true;
                            Message(behaviour, "Awake");
                        }
                        Message(behaviour, "OnEnable");
                    }
                }
            }
        }

        /// <summary>
        /// Fills each unset serialized event, array, list and [Serializable] class, as Unity's
        /// serializer does.
        /// </summary>
        internal static void Fill(object target)
        {
            foreach (var field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var type = field.FieldType;
                // Lists are not filled here: a null serialized List field stays null, whereas
                // Unity's serializer gives it an empty list.
                if ((!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) || field.GetValue(target) != null)
                {
                    continue;
                }
                if (type.IsArray)
                {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type != typeof(string))
                {
                    var value = Activator.CreateInstance(type);
                    Fill(value);
                    field.SetValue(target, value);
                }
            }
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name)
            {
                tag = original.tag,
                activeSelf = original.activeSelf,
            };
            copy.transform.SetParent(parent);
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.eulerAngles = original.transform.eulerAngles;
            foreach (var component in original.components.Skip(1))
            {
                var clone = component.CopyTo(copy);
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awoken = behaviour.live = behaviour.started = false;
                }
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform)
            {
                Copy(child.gameObject, copy.transform);
            }
            if (parent == null)
            {
                Refresh(copy);
            }
            return copy;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutines(MonoBehaviour owner) => routines.RemoveAll(r => r.owner == owner);

        private static void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            // Only WaitForSeconds sets a delay. Any other yielded value, including a nested
            // IEnumerator or a Coroutine, resumes on the next frame, whereas Unity waits for a
            // nested routine to finish.
            var wait = routine.body.Current is WaitForSeconds w ? w.seconds : 0;
            routine.resumeTime = Time.time + wait - 0.0001f;
        }

        private static void Message(MonoBehaviour behaviour, string name)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions;
            var method = behaviour.GetType().GetMethod(name, flags, Type.EmptyTypes);
            if (method?.Invoke(behaviour, null) is IEnumerator routine)
            {
                behaviour.StartCoroutine(routine);
            }
        }

        private static GameObject Target(string name)
        {
            // Unity picks the target by raycasting from the pointer. Here the first active object
            // in hierarchy order with that name is hit, and one whose Collider2D is disabled
            // receives no click or hover.
            var target = Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
            if (target == null)
            {
                Console.WriteLine($"no active object named {name}");
                return null;
            }
            var collider = target.GetComponent<Collider2D>();
            return collider == null || collider.enabled ? target : null;
        }

        /// <summary>
        /// Calls the handlers on the object, else on its nearest parent that has one.
        /// </summary>
        private static void Handle<T>(GameObject target, Action<T> call)
        {
            for (var t = target?.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.components.OfType<T>().ToList();
                if (handlers.Count > 0)
                {
                    handlers.ForEach(call);
                    return;
                }
            }
        }
    }
}

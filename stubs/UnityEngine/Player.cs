// Stand-in for the Unity player's loop: scenes by build index, the lifecycle messages, coroutines,
// Destroy and scene loading at the end of the frame. The host registers the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Player {
        public const float step = 0.02f;
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static int scene { get; private set; } = -1;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static int frames;
        internal static int nextScene = -1;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;

        class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public float until;
            public int frame;
        }

        // an object outside the scene, as a prefab is
        public static GameObject Prefab(string name) { return new GameObject(name, false); }

        public static IEnumerable<GameObject> Active() { return objects.Where(o => o.activeInHierarchy).ToList(); }

        // ends everything, kept objects too, as a new start of the player does
        public static void Reset() {
            objects.ToList().ForEach(Remove);
            routines.Clear();
            doomed.Clear();
            frames = 0;
            nextScene = -1;
            scene = -1;
            Input.Clear();
        }

        public static void LoadScene(int n) {
            if (!scenes.TryGetValue(n, out Action build)) {
                Debug.LogError("Scene with build index " + n + " couldn't be loaded: it is not in the build");
                return;
            }
            objects.Where(o => !o.kept).ToList().ForEach(Remove);
            scene = n;
            building = true;
            try {
                build();
            } finally {
                building = false;
            }
            objects.ToList().ForEach(Wake);
        }

        // runs one frame; true when a scene was loaded at its end
        public static bool Frame() {
            frames++;
            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0) {
                foreach (MonoBehaviour b in fresh.Where(Alive)) {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour b in live.Where(Alive)) {
                // FixedUpdate is sent exactly once per frame here, before Update, whereas Unity
                // runs it zero or more times a frame to keep a fixed timestep.
                Call(b, "FixedUpdate");
            }
            Resume(r => r.wait is WaitForFixedUpdate);
            foreach (MonoBehaviour b in live.Where(Alive)) {
                Call(b, "Update");
            }
            // No LateUpdate follows Update in this stub, unlike Unity, which sends it to every
            // enabled behaviour after all the Updates of the frame.
            Resume(r => !(r.wait is WaitForFixedUpdate) && Ready(r));
            Input.EndFrame();
            doomed.ToList().ForEach(Remove);
            doomed.Clear();
            if (nextScene < 0) {
                return false;
            }
            int n = nextScene;
            nextScene = -1;
            LoadScene(n);
            return true;
        }

        public static void Focus(bool hasFocus) {
            Behaviours().ForEach(b => Call(b, "OnApplicationFocus", hasFocus));
        }

        static List<MonoBehaviour> Behaviours() {
            return Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        static bool Alive(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        // Awake, when an object in the scene first becomes active
        internal static void Wake(GameObject go) {
            if (building || !go.inScene || go.destroyed || !go.activeInHierarchy) {
                return;
            }
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList()) {
                b.awoken = true;
                // Only Awake is sent here; Unity also sends OnEnable right after Awake to an
                // enabled behaviour, which this stub never does.
                Call(b, "Awake");
            }
            go.transform.children.ToList().ForEach(c => Wake(c.gameObject));
        }

        static void Remove(GameObject go) {
            // Objects are only marked destroyed here and get no OnDisable or OnDestroy, which
            // Unity sends to the behaviours of an object that has been active.
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            objects.Remove(go);
            go.transform.children.ToList().ForEach(c => Remove(c.gameObject));
        }

        // a message as Unity sends it: an exception is logged and the frame goes on
        internal static void Call(MonoBehaviour b, string name, params object[] args) {
            if (!methods.TryGetValue((b.GetType(), name), out MethodInfo method)) {
                method = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[(b.GetType(), name)] = method;
            }
            try {
                method?.Invoke(b, args);
            } catch (TargetInvocationException e) {
                Debug.LogError(b.GetType().Name + "." + name + ": " + e.InnerException);
            }
        }

        // Instantiate: the copy's public fields that point into the original point into the copy
        internal static GameObject Copy(GameObject original) {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, null, map);
            foreach (var pair in map.Where(p => p.Key is Component)) {
                // Only public fields are carried over to the copy, whereas Unity's Instantiate
                // also copies private fields marked SerializeField.
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
                    object value = field.GetValue(pair.Key);
                    if (value is Object[] array) {
                        Array typed = Array.CreateInstance(field.FieldType.GetElementType(), array.Length);
                        for (int i = 0; i < array.Length; i++) {
                            typed.SetValue(Mapped(array[i], map), i);
                        }
                        value = typed;
                    } else if (value is Object o) {
                        value = Mapped(o, map);
                    }
                    field.SetValue(pair.Value, value);
                }
            }
            Wake(copy);
            return copy;
        }

        static Object Mapped(Object o, Dictionary<Object, Object> map) {
            return o is object && map.TryGetValue(o, out Object copy) ? copy : o;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map) {
            var copy = new GameObject(original.name + (parent is null ? "(Clone)" : ""), true) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.SetParent(parent, false);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Where(c => !(c is Transform))) {
                var k = (Component)Activator.CreateInstance(c.GetType());
                k.gameObject = copy;
                copy.components.Add(k);
                map[c] = k;
            }
            original.transform.children.ForEach(child => Clone(child.gameObject, copy.transform, map));
            return copy;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
            var routine = new Routine { owner = owner, body = body };
            if (Advance(routine)) {
                routines.Add(routine);
            }
        }

        static bool Advance(Routine r) {
            try {
                if (!r.body.MoveNext()) {
                    return false;
                }
            } catch (Exception e) {
                Debug.LogError(r.owner.GetType().Name + " coroutine: " + e);
                return false;
            }
            r.wait = r.body.Current;
            r.frame = frames;
            if (r.wait is WaitForSeconds w) {
                r.until = Time.time + w.seconds;
            }
            return true;
        }

        static bool Ready(Routine r) {
            if (r.wait is WaitForSeconds) {
                return Time.time >= r.until - step / 2;
            }
            // the player waits for the network, so that a request's answer comes in the next frame
            (r.wait as WWW)?.Wait();
            return true;
        }

        // a coroutine ends with its object
        static void Resume(Func<Routine, bool> ready) {
            foreach (Routine r in routines.ToList()) {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) {
                    routines.Remove(r);
                } else if (r.frame != frames && ready(r) && !Advance(r)) {
                    routines.Remove(r);
                }
            }
        }
    }
}

// Stand-in for the Unity engine's objects: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;

        // as in Unity, a destroyed object compares equal to null
        public static bool operator ==(Object a, Object b) {
            bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// The cast means only a GameObject can be copied, so passing a component throws
        /// InvalidCastException. Unity instead copies that component's object and returns the
        /// copied component.
        /// </summary>
        public static Object Instantiate(Object original) { return Player.Copy((GameObject)original); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            GameObject copy = Player.Copy((GameObject)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // takes effect at the end of the frame
        public static void Destroy(Object obj) { Player.doomed.Add((GameObject)obj); }

        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
    }

    public sealed class GameObject : Object {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, inScene;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene) {
            this.name = name;
            this.inScene = inScene;
            // Every object gets a RectTransform, unlike Unity, where only UI objects have one and
            // the rest have a plain Transform.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            if (inScene) {
                Player.objects.Add(this);
            }
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy {
            get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            activeSelf = value;
            Player.Wake(this);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T { gameObject = this };
            components.Add(component);
            Player.Wake(this);
            return component;
        }

        public void SendMessage(string methodName, params object[] args) {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) {
                Player.Call(b, methodName, args);
            }
        }

        public static GameObject Find(string name) { return Player.Active().FirstOrDefault(o => o.name == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return Player.Active().FirstOrDefault(o => o.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Player.Active().Where(o => o.tag == tag).ToArray(); }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) { Player.StartCoroutine(this, routine); }
    }

    // positions are kept as they are set: the stand-in has no hierarchy of coordinates
    public class Transform : Component {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        /// <summary>
        /// worldPositionStays is ignored, unlike Unity, which uses it to decide whether the world
        /// position is kept. Here, position never changes with the parent.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays) {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void Rotate(Vector3 eulers) { rotation.eulerAngles += eulers; }
        public void Translate(Vector3 translation) { position += translation; }
    }

    public class RectTransform : Transform {
        public Vector2 anchoredPosition { get { return position; } set { position = value; } }
        public Vector3 anchoredPosition3D { get { return position; } set { position = value; } }
    }

    public class StateMachineBehaviour : Object { }
}

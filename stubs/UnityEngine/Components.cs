// Stand-in for the engine's components: Camera, SpriteRenderer, Sprite, AudioSource (no sound device),
// Animator (a trigger calls the animation event that the scene names), Canvas, colliders (no physics world).
using System.Collections.Generic;

namespace UnityEngine {
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Component {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get { return false; } }
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Animator : Behaviour {
        // trigger name -> the method that its animation's event calls on this object
        public readonly Dictionary<string, string> events = new Dictionary<string, string>();
        public string lastTrigger;

        public void SetTrigger(string name) {
            lastTrigger = name;
            if (events.TryGetValue(name, out string method)) {
                gameObject.SendMessage(method);
            }
        }

        public void Stop() { lastTrigger = null; }
    }

    public class Canvas : Behaviour { }

    // the camera looks at the origin with an orthographic view
    public class Camera : Behaviour {
        public float orthographicSize = 5;

        public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }

        public Vector3 ScreenToViewportPoint(Vector3 position) {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) {
            Vector3 v = ScreenToViewportPoint(position);
            float height = 2 * orthographicSize, width = height * Screen.width / Screen.height;
            return new Vector3((v.x - 0.5f) * width, (v.y - 0.5f) * height, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(position), Vector3.forward); }
    }

    public class Collider : Component { }

    public struct RaycastHit {
        public Collider collider;
    }

    public static class Physics {
        // no 3D physics world: nothing is hit
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    public class Collision2D { }
}

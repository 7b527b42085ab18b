// Stand-in for the engine's services: Time, Debug, Application, SystemInfo, Screen, Input, Resources,
// the coroutine yields, WWW and WWWForm (real HTTP through HttpClient).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
    public static class Time {
        /// <summary>
        /// deltaTime is the fixed Player.step every frame, unlike Unity, where it is the measured
        /// length of the last frame; time is the frame count times that step.
        /// </summary>
        public static float deltaTime { get { return Player.step; } }
        public static float time { get { return Player.frames * Player.step; } }
        public static float fixedTime { get { return time; } }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine("[log] " + message); }
        public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
        public static void LogError(object message) { Console.WriteLine("[error] " + message); }
    }

    public static class Application {
        public static int targetFrameRate;
        public static bool isShowingSplashScreen { get { return false; } }

        public static string persistentDataPath {
            get {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IxmeNo");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Prints the address instead of opening it, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[open] " + url); }
    }

    public static class SystemInfo {
        public static string deviceUniqueIdentifier {
            get {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexStringLower(hash);
            }
        }
    }

    public static class Screen {
        public static int width = 720;
        public static int height = 1280;
    }

    public enum KeyCode { A, D, LeftArrow, RightArrow, UpArrow, DownArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch {
        public Vector2 position;
        public TouchPhase phase;
    }

    // the host's finger: Began for one frame, then Moved or Stationary, Ended for one frame
    public static class Input {
        static readonly List<Touch> fingers = new List<Touch>();

        public static Touch[] touches { get { return fingers.ToArray(); } }
        public static int touchCount { get { return fingers.Count; } }
        public static Touch GetTouch(int index) { return fingers[index]; }
        /// <summary>
        /// Always false, unlike Unity, which reports a key pressed this frame; only touches come
        /// in.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return false; }

        public static void SetTouch(Vector2 position) {
            bool down = fingers.Count > 0 && fingers[0].phase != TouchPhase.Ended;
            Touch touch = new Touch { position = position, phase = !down ? TouchPhase.Began : position == fingers[0].position ? TouchPhase.Stationary : TouchPhase.Moved };
            fingers.Clear();
            fingers.Add(touch);
        }

        public static void Release() {
            if (fingers.Count > 0) {
                fingers[0] = new Touch { position = fingers[0].position, phase = TouchPhase.Ended };
            }
        }

        internal static void Clear() { fingers.Clear(); }

        internal static void EndFrame() {
            fingers.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < fingers.Count; i++) {
                fingers[i] = new Touch { position = fingers[i].position, phase = TouchPhase.Stationary };
            }
        }
    }

    public class TextAsset : Object {
        public byte[] bytes;
    }

    // the Resources folders are copied next to the build
    public static class Resources {
        /// <summary>
        /// Returns a TextAsset of the first file in the folder whose name matches with any
        /// extension, or null. Unity instead returns the asset as its own type.
        /// </summary>
        public static Object Load(string path) {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
        }
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate { }

    public class WWWForm {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    public class WWW {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task request;

        public string text { get; private set; } = "";
        public string error { get; private set; }

        public WWW(string url) { request = Send(() => client.GetAsync(url)); }
        public WWW(string url, WWWForm form) { request = Send(() => client.PostAsync(url, new FormUrlEncodedContent(form.fields))); }

        async Task Send(Func<Task<HttpResponseMessage>> send) {
            try {
                HttpResponseMessage response = await send();
                text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode) {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            } catch (Exception e) {
                error = e.Message;
            }
        }

        internal void Wait() { request.Wait(); }
    }
}

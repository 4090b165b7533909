// Stand-in for the Unity engine: only the members that CytarenSdk calls, and a small host API
// (Application.platform, Engine.Step, Debug.logs, Application.quitCount) that the example and the
// tests use in the engine's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine {
    public enum RuntimePlatform {
        WindowsEditor, Android
    }

    public class Object {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static void Destroy(Object obj) {
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target) {
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public override string name {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }
    }

    public class MonoBehaviour : Component {
        internal bool started;
        internal readonly List<(IEnumerator routine, Func<bool> due)> coroutines = new List<(IEnumerator, Func<bool>)>();

        /// <summary>
        /// Runs the routine to its first yield now; the engine resumes it once what it waits for is due.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) {
            if (!routine.MoveNext()) return;

            int frame = Engine.frameCount;
            float start = Time.time;
            object wait = routine.Current;
            Func<bool> due = () => Engine.frameCount > frame;
            if (wait is WaitForSeconds seconds) due = () => Time.time - start >= seconds.seconds;
            if (wait is WWW www) due = () => Engine.frameCount > frame && www.isDone;
            coroutines.Add((routine, due));
        }

        internal void ResumeCoroutines() {
            foreach (var coroutine in coroutines.ToList()) {
                if (destroyed || gameObject.destroyed) return;
                if (!coroutine.due()) continue;
                coroutines.Remove(coroutine);
                StartCoroutine(coroutine.routine);
            }
        }
    }

    public class GameObject : Object {
        internal readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

        public GameObject(string name) {
            this.name = name;
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : MonoBehaviour, new() {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Send(component, "Awake");
            return component;
        }
    }

    /// <summary>
    /// The host's part of the engine: each Step is one frame.
    /// </summary>
    public static class Engine {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int frameCount;
        static readonly List<(string objectName, string methodName, string message)> messages = new List<(string, string, string)>();

        /// <summary>
        /// Advances the clocks by seconds, delivers the messages sent since the last frame, then runs
        /// Start (once, before the first Update), Update, the coroutines that are due and OnGUI on
        /// every live component.
        /// </summary>
        public static void Step(float seconds) {
            frameCount++;
            Time.time += seconds;
            Time.unscaledTime += seconds;
            var due = messages.ToList();
            messages.Clear();
            foreach (var (objectName, methodName, message) in due) {
                foreach (var component in Live().Where(c => c.name == objectName)) Send(component, methodName, message);
            }
            foreach (var component in Live()) {
                if (component.started) continue;
                component.started = true;
                Send(component, "Start");
            }
            foreach (var component in Live()) Send(component, "Update");
            foreach (var component in Live()) component.ResumeCoroutines();
            GUI.drawn.Clear();
            foreach (var component in Live()) Send(component, "OnGUI");
            GUI.click = null;
        }

        /// <summary>
        /// Steps frames of a tenth of a second through seconds of game time.
        /// </summary>
        public static void Run(float seconds) {
            for (int i = 0; i < Math.Round(seconds * 10); i++) Step(0.1f);
        }

        static List<MonoBehaviour> Live() {
            return objects.Where(o => !o.destroyed).SelectMany(o => o.components).Where(c => !c.destroyed).ToList();
        }

        /// <summary>
        /// Delivers a message at the next frame to the GameObjects named objectName.
        /// </summary>
        internal static void SendMessage(string objectName, string methodName, string message) {
            messages.Add((objectName, methodName, message));
        }

        /// <summary>
        /// Calls the component's method of that name, with the message when it takes one.
        /// </summary>
        internal static void Send(MonoBehaviour component, string methodName, string message = null) {
            if (component.destroyed || component.gameObject.destroyed) return;

            var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var args = method?.GetParameters().Length == 1 ? new object[] { message } : null;
            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public static class Time {
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
    }

    public static class Debug {
        public static readonly List<string> logs = new List<string>();

        public static void Log(object message) {
            Write(message);
        }

        public static void LogError(object message) {
            Write("Error: " + message);
        }

        public static void LogFormat(string format, params object[] args) {
            Write(string.Format(format, args));
        }

        static void Write(object message) {
            logs.Add(message + "");
            Console.WriteLine(message);
        }
    }

    public static class Application {
        public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
        public static string version = "1.0";
        public static int quitCount;

        /// <summary>
        /// Recorded only: the host stops once it sees quitCount above zero.
        /// </summary>
        public static void Quit() {
            quitCount++;
            Console.WriteLine("Application.Quit");
        }
    }

    public class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) {
        }
    }

    public class Texture : Object {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture {
        readonly Color[] pixels;

        public Texture2D(int width, int height) {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) {
            pixels[y * width + x] = color;
        }

        public void Apply() {
        }
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color blue {
            get { return new Color(0, 0, 1, 1); }
        }
    }

    public struct Rect {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public override string ToString() {
            return "(" + x + ", " + y + ", " + width + ", " + height + ")";
        }
    }

    public static class Screen {
        public static int width = 1280;
        public static int height = 720;
    }

    /// <summary>
    /// Keeps what the last frame's OnGUI drew; a host's Click is answered by the next Button under it.
    /// </summary>
    public static class GUI {
        public static readonly List<string> drawn = new List<string>();
        internal static (float x, float y)? click;

        public static void Click(float x, float y) {
            click = (x, y);
        }

        public static void DrawTexture(Rect position, Texture image) {
            drawn.Add("Texture " + position);
        }

        public static bool Button(Rect position, string text) {
            drawn.Add("Button " + text + " " + position);
            if (click == null) return false;

            var (x, y) = click.Value;
            if (x < position.x || x > position.x + position.width || y < position.y || y > position.y + position.height) return false;
            click = null;
            return true;
        }
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A real HTTP GET, made when the WWW is created; error stays null on success.
    /// </summary>
    public class WWW {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public bool isDone { get; private set; }
        public string error { get; private set; }
        public string text { get; private set; } = string.Empty;

        public WWW(string url) {
            try {
                var response = client.GetAsync(url).Result;
                text = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            } catch (Exception e) {
                error = e.GetBaseException().Message;
            }
            isDone = true;
        }
    }
}

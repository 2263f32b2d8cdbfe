// Stand-in for the Unity engine: what Valtanix, its tests and the example call. Engine plays the player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        /// <summary>
        /// Takes only GameObjects and removes them at once; Unity also destroys components and
        /// delays destruction until the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) {
            var gameObject = (GameObject)obj;
            gameObject.SetActive(false);
            Engine.objects.Remove(gameObject);
            Engine.routines.RemoveAll(r => r.owner.gameObject == gameObject);
        }

        public static T Instantiate<T>(T original) where T : Object {
            // The copy gets an empty name, unlike Unity, which names a clone after the original
            // with (Clone) appended.
            var copy = new GameObject("");
            (original as GameObject).components.ForEach(c => copy.Attach(c.Copy()));
            return copy as T;
        }

        /// <summary>
        /// Includes inactive objects, unlike Unity, which skips them by default.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.objects.SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object {
        internal List<Component> components = new();
        public bool activeSelf { get; private set; } = true;
        public int layer;
        public SceneManagement.Scene scene => default;

        public GameObject(string name, params Type[] components) {
            Engine.objects.Add(this);
            foreach (var type in components) AddComponent(type);
        }

        Component AddComponent(Type type) => Attach((Component)Activator.CreateInstance(type));

        internal Component Attach(Component component) {
            component.gameObject = this;
            components.Add(component);
            component.Send("Awake");
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) {
            if (activeSelf && !value) Send("OnDisable");
            activeSelf = value;
        }

        internal void Send(string message, params object[] args) => components.ToList().ForEach(c => c.Send(message, args));
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Copy() => (Component)MemberwiseClone();
        internal void Send(string message, params object[] args) => GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class MonoBehaviour : Component {
        public Coroutine StartCoroutine(IEnumerator routine) {
            if (routine.MoveNext()) Engine.routines.Add((this, routine));
            return new Coroutine();
        }

        public void StopCoroutine(IEnumerator routine) => Engine.routines.Remove((this, routine));
    }

    public class Coroutine { }
    public class Camera : Component { }
    public class Canvas : Component { }

    public class TextAsset : Object {
        public string text;
    }

    public static class Resources {
        static readonly Dictionary<string, Object> assets = new();

        public static void Add(string path, GameObject asset) {
            Engine.objects.Remove(asset);
            assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object {
            var file = $"{AppContext.BaseDirectory}/Resources/{path}.json";
            return assets.TryGetValue(path, out var asset) ? asset as T : File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } as T : null;
        }
    }

    public static class Time {
        public static float timeScale = 1, time, realtimeSinceStartup;
    }

    namespace SceneManagement {
        public struct Scene {
            /// <summary>
            /// Fixed here, unlike Unity, where it is the name of the scene the object belongs to.
            /// </summary>
            public string name => "Main";
        }
    }

    public static class Engine {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new();

        public static void Frame(float deltaTime) {
            Time.time += deltaTime * Time.timeScale;
            Time.realtimeSinceStartup += deltaTime;
            Send("Update");
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && r.owner.gameObject.activeSelf && !r.routine.MoveNext()) routines.Remove(r);
            Send("LateUpdate");
        }

        public static void Pause(bool paused) => Send("OnApplicationPause", paused);
        public static void Focus(bool focused) => Send("OnApplicationFocus", focused);

        public static void Quit() {
            Send("OnApplicationQuit");
            objects.ToList().ForEach(Object.Destroy);
        }

        static void Send(string message, params object[] args) => objects.FindAll(g => g.activeSelf).ForEach(g => g.Send(message, args));
    }
}

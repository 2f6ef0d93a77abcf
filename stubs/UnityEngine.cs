// Stand-in for the Unity engine and the ModTool mod loader, not the real ones: only what the scripts and example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
    }

    public struct Rect
    {
        /// <summary>
        /// The arguments are dropped in this stub, unlike Unity's Rect, which keeps them as
        /// position and size.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    public class Component
    {
        [JsonIgnore]
        public GameObject gameObject { get; internal set; }
        [JsonIgnore]
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Call(string method, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length == 0 ? null : args);
        }
    }

    public class Collider : Component
    {
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field in this stub that parent never changes, unlike Unity, where position is
        /// the world position and follows the parent.
        /// </summary>
        public Vector3 position;
        public Transform parent;

        public string name => gameObject.name;
        public Transform root => parent == null ? this : parent.root;

        /// <summary>
        /// Only a direct child's exact name matches here, unlike Unity, which also takes a
        /// slash-separated path to a deeper child.
        /// </summary>
        public Transform Find(string childName) =>
            GameObject.scene.Select(g => g.transform).FirstOrDefault(t => t.parent == this && t.name == childName);
    }

    public class GameObject
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string name;

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => GetComponent<Transform>();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            c.Call("Awake");
            c.Call("OnEnable");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(string typeName) => components.FirstOrDefault(c => c.GetType().Name == typeName);

        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name);

        public void SendMessage(string methodName, object value) => components.ForEach(c => c.Call(methodName, value));
    }

    public class MonoBehaviour : Component
    {
        internal List<IEnumerator> routines = new List<IEnumerator>();
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add(routine);
            }
        }
    }

    public static class PlayerLoop
    {
        public static void Frame(float seconds)
        {
            Time.time += seconds;
            var behaviours = GameObject.scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            var waiting = behaviours.SelectMany(b => b.routines.Select(r => (b, r))).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            behaviours.ForEach(b => b.Call("Update"));
            waiting.Where(w => !w.r.MoveNext()).ToList().ForEach(w => w.b.routines.Remove(w.r));
            behaviours.ForEach(b => b.Call("OnGUI"));
        }

        // Unloads the scene.
        public static void Clear()
        {
            GameObject.scene.SelectMany(g => g.components).ToList().ForEach(c => c.Call("OnDisable"));
            GameObject.scene.Clear();
            Time.time = 0f;
        }
    }

    public class WaitForSeconds
    {
        /// <summary>
        /// The delay is ignored in this stub, unlike Unity, which resumes a coroutine yielding this
        /// only after that many seconds; here it resumes at the next Frame call.
        /// </summary>
        public WaitForSeconds(float seconds) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public enum LogType
    {
        Log
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static LogCallback logMessageReceived;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
            Application.logMessageReceived?.Invoke("" + message, Environment.StackTrace, LogType.Log);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here, unlike Unity, where these give the real screen size.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    // Nothing is drawn: the text shown is kept.
    public static class GUI
    {
        public static string shownText { get; private set; }

        public static string TextArea(Rect position, string text) => shownText = text;
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj);
    }

    public class WWWForm
    {
        internal Dictionary<string, string> fields = new Dictionary<string, string>();

        public void AddField(string fieldName, string value) => fields[fieldName] = value;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text;
    }

    public class UnityWebRequest : IDisposable
    {
        private static HttpClient client = new HttpClient();
        private HttpRequestMessage request;
        public bool isDone, isNetworkError;
        public string error;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Get(string uri) =>
            new UnityWebRequest { request = new HttpRequestMessage(HttpMethod.Get, uri) };

        public static UnityWebRequest Post(string uri, WWWForm form) => new UnityWebRequest
        {
            request = new HttpRequestMessage(HttpMethod.Post, uri) { Content = new FormUrlEncodedContent(form.fields) }
        };

        // Sends the request at once: done when this returns.
        public UnityWebRequest SendWebRequest()
        {
            try
            {
                downloadHandler.text = client.Send(request).Content.ReadAsStringAsync().Result;
            }
            catch (HttpRequestException e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            isDone = true;
            return this;
        }

        public void Dispose() => request.Dispose();
    }
}

namespace ModTool.Interface
{
    public class ModBehaviour : UnityEngine.MonoBehaviour
    {
    }
}

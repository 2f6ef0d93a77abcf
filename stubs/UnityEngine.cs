// Stand-in for the Unity engine, its UI and networking, and the ModTool mod loader: not the real ones.
// It holds only what the mod's scripts and the example call, and plays the engine's part in plain code.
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

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
        }
    }

    public class Component
    {
        [JsonIgnore]
        public GameObject gameObject { get; internal set; }
        [JsonIgnore]
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal void Call(string method, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
            {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
            }
        }
    }

    public class Collider : Component
    {
    }

    public class Transform : Component
    {
        public Vector3 position;
        private Transform parentTransform;

        public string name { get { return gameObject.name; } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public Transform parent
        {
            set { parentTransform = value; }
        }

        public Transform Find(string childName)
        {
            return GameObject.scene.Select(g => g.transform).FirstOrDefault(t => t.parentTransform == this && t.name == childName);
        }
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

        public Transform transform { get { return GetComponent<Transform>(); } }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            c.Call("Awake");
            c.Call("OnEnable");
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(string typeName)
        {
            return components.FirstOrDefault(c => c.GetType().Name == typeName);
        }

        public static GameObject Find(string name)
        {
            return scene.FirstOrDefault(g => g.name == name);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToList())
            {
                c.Call(methodName, value);
            }
        }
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

    // The player loop of the engine: one call is one frame.
    public static class PlayerLoop
    {
        public static void Frame(float seconds)
        {
            Time.time += seconds;
            List<MonoBehaviour> behaviours = GameObject.scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            var waiting = behaviours.SelectMany(b => b.routines.Select(r => (b, r))).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            behaviours.ForEach(b => b.Call("Update"));
            foreach (var (b, r) in waiting)
            {
                if (!r.MoveNext())
                {
                    b.routines.Remove(r);
                }
            }
            behaviours.ForEach(b => b.Call("OnGUI"));
        }
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
        }
    }

    public class AsyncOperation
    {
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public enum LogType
    {
        Log
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        internal static void Log(string message)
        {
            Console.WriteLine(message);
            logMessageReceived?.Invoke(message, Environment.StackTrace, LogType.Log);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Log("" + message);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    // Nothing is drawn: the text area's text is kept where it can be read.
    public static class GUI
    {
        public static string shownText { get; private set; }

        public static string TextArea(Rect position, string text)
        {
            shownText = text;
            return text;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }

    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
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
        public bool isDone;
        public bool isNetworkError;
        public string error;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { request = new HttpRequestMessage(HttpMethod.Get, uri) };
        }

        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, uri);
            request.Content = new FormUrlEncodedContent(form.fields);
            return new UnityWebRequest { request = request };
        }

        // Sends the request and waits for the answer, so that it is done when this returns.
        public AsyncOperation SendWebRequest()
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
            return new AsyncOperation();
        }

        public void Dispose()
        {
            request.Dispose();
        }
    }
}

namespace ModTool.Interface
{
    public class ModBehaviour : UnityEngine.MonoBehaviour
    {
    }
}

// Stand-in for Unity's player loop (messages, coroutines, Invoke, Time) and its asset, scene,
// logging and save-folder services. EngineLoop.Step, Resources.Add, Inspector.Set and
// SceneManager.scenesInBuild exist only here, for the host that plays Unity's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class EngineLoop
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body; // null for an Invoke
            public string name;
            public int frame;
            public float due;
        }

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;
        static double clock; // summed in double, so long runs keep their frame timing

        // One frame: Start, FixedUpdate, physics, Update, due coroutines and Invokes, input edges cleared.
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime * Time.timeScale;
            clock += Time.deltaTime;
            Time.time = (float)clock;
            frame++;
            // Objects made by a Start start too.
            MonoBehaviour[] fresh;
            while ((fresh = behaviours.Where(b => !b.started && Runs(b)).ToArray()).Length > 0)
                foreach (MonoBehaviour b in fresh)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            // FixedUpdate and the physics step run exactly once per Step, whatever the deltaTime,
            // where Unity runs them on a fixed timestep, zero or more times a frame.
            Send("FixedUpdate");
            Physics2D.Simulate();
            Send("Update");
            foreach (Routine r in routines.ToArray())
                if (routines.Contains(r) && r.frame <= frame && r.due <= Time.time)
                {
                    if (r.body != null)
                        Advance(r);
                    else if (routines.Remove(r))
                        Call(r.owner, r.name, null);
                }
            Input.ClearEdges();
        }

        static bool Runs(MonoBehaviour b) => b.awoken && b.enabled && b.gameObject.activeInHierarchy;

        static void Send(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Runs(b))
                    Call(b, message, null);
        }

        // Finds the method by name through the class chain, private ones included; the most derived wins.
        internal static object Call(MonoBehaviour target, string name, object value)
        {
            if (target.destroyed)
                return null;
            if (!methods.TryGetValue((target.GetType(), name), out MethodInfo method))
            {
                for (Type t = target.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
                methods[(target.GetType(), name)] = method;
            }
            try
            {
                return method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, an exception in a script is logged and the frame goes on.
                Console.WriteLine(e.InnerException);
                return null;
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            // On an inactive object the coroutine is dropped without a word, where Unity logs an
            // error.
            if (body == null || !owner.gameObject.activeInHierarchy)
                return;
            var r = new Routine { owner = owner, body = body, name = name };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame + 1;
            // Any other yielded value, null included, waits one frame; a yielded IEnumerator is
            // not run and waited for, as it is in Unity.
            r.due = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        internal static void Invoke(MonoBehaviour owner, string name, float delay)
        {
            routines.Add(new Routine { owner = owner, name = name, frame = frame + 1, due = Time.time + delay });
        }

        // name null stops them all.
        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            routines.RemoveAll(r => ReferenceEquals(r.owner, owner) && r.body != null && (name == null || r.name == name));
        }

        internal static void Forget(MonoBehaviour owner)
        {
            behaviours.Remove(owner);
            routines.RemoveAll(r => ReferenceEquals(r.owner, owner));
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 direction) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static void Add(string path, Object asset) => assets[path] = asset;
        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out Object asset) ? asset as T : null;
    }

    public static class Inspector
    {
        // Sets a serialized field by name, as the Inspector does; a number becomes the field's enum value.
        public static void Set(Object target, string field, object value)
        {
            FieldInfo f = Object.SerializedFields(target.GetType()).FirstOrDefault(x => x.Name == field)
                ?? throw new ArgumentException(target.GetType().Name + " has no serialized field " + field);
            if (f.FieldType.IsEnum && !(value is Enum))
                value = Enum.ToObject(f.FieldType, value);
            else if (f.FieldType.IsPrimitive && value is IConvertible)
                value = Convert.ChangeType(value, f.FieldType);
            f.SetValue(target, value);
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// System.Text.Json writes public fields and properties, so private [SerializeField] fields
        /// are left out and properties are written, the opposite of Unity's JsonUtility.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex => SceneManager.scenesInBuild.IndexOf(name);
    }

    public static class SceneManager
    {
        // The host's list of scene names; a scene's place in it is its build index.
        public static readonly List<string> scenesInBuild = new List<string>();
        static Scene active;

        public static Scene GetActiveScene() => active;

        // Scenes are not written: the new scene starts empty.
        public static void LoadScene(string sceneName)
        {
            // Every object is destroyed at once, within this call, where Unity finishes the load
            // on the next frame.
            foreach (GameObject g in GameObject.all.ToArray())
                Object.Destroy(g);
            active = new Scene { name = sceneName };
        }
    }
}

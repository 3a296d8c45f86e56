// Plain stand-in of the Unity host: the part of the engine that loads, runs and clones objects. Unity has no such class;
// its public members are the host calls that Unity itself makes (advance a frame, hold a key, choose the data folder, reset, pause the app).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
        internal static string dataPath = Path.Combine(Path.GetTempPath(), "Game");
        const string PrefsFile = "PlayerPrefs.txt";

        public static readonly List<string> Log = new List<string>();

        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due, repeat;
        }

        public static void SetPersistentDataPath(string path) { dataPath = path; }
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) DestroyGameObject(g);
            invokes.Clear();
            keys.Clear();
            string saved = Path.Combine(dataPath, PrefsFile);
            prefs = File.Exists(saved) ? File.ReadAllLines(saved).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => (object)int.Parse(p[1])) : new Dictionary<string, object>();
            Log.Clear();
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
        }

        /// <summary>
        /// Each step runs Start, then Update, then due Invoke calls; no FixedUpdate, LateUpdate,
        /// OnEnable or physics step runs, unlike Unity's frame loop.
        /// </summary>
        public static void Step(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.unscaledTime += seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;

            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour b in live.Where(b => b.enabled && b.awoken && !b.started && b.Alive))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in live.Where(b => b.enabled && b.started && b.Alive && b.gameObject.activeInHierarchy)) Call(b, "Update");

            foreach (Invocation i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                if (i.repeat >= 0) i.due += i.repeat; else invokes.Remove(i);
                if (i.target.Alive) Call(i.target, i.method);
                else invokes.Remove(i);
            }
        }

        // The app goes to the background (true) or comes back (false).
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in Live().Where(b => b.enabled && b.awoken && b.Alive)) Call(b, "OnApplicationPause", paused);
        }

        static List<MonoBehaviour> Live()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        }

        internal static void SavePrefs()
        {
            File.WriteAllLines(Path.Combine(Application.persistentDataPath, PrefsFile), prefs.Select(p => p.Key + "\t" + p.Value));
        }

        internal static void Write(string line)
        {
            Log.Add(line);
            Console.WriteLine(line);
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + time, repeat = repeat });
        }

        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args.Select(a => a.GetType()).ToArray(), null);
                if (m != null)
                {
                    try { m.Invoke(b, args); }
                    catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + t.Name + "." + method + ")"); }
                    return;
                }
            }
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken && b.Alive)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        internal static void AwakeTree(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray()) Awake(c);
            foreach (Transform child in g.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        internal static void DestroyGameObject(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToArray()) DestroyGameObject(child.gameObject);
            foreach (Component c in g.components) c.destroyed = true;
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            g.destroyed = true;
            objects.Remove(g);
        }

        // Instantiate: clones the whole GameObject of the original, with its children and components.
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
            }
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is GameObject g) ((GameObject)pair.Value).SetActive(g.activeSelf);
            }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name);
            g.SetActive(false);
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform))) map[c] = g.AddComponent((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Engine).Assembly; }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(Component) || t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField)) || IsEngineType(t);
                    if (serialized && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value != null && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is string))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, value.GetType(), map);
                return copy;
            }
            // Other values, such as a Dictionary, a HashSet or an instance of a class without
            // [Serializable], are shared with the original by reference; Unity does not serialize
            // such fields, so its clone keeps the field's initial value.
            return value;
        }
    }
}

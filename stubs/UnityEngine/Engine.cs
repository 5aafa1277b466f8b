// Stand-in of the Unity engine, not the engine: objects, components and the frame loop that run
// the game's scripts here, with only the members that the scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Clones the original's object with its children and components. Public fields are copied,
        /// and those that point into the original's hierarchy are pointed at the clone's.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Unlike Unity, the clone keeps the source's name without a "(Clone)" suffix. Only
            // public writable fields are copied; Unity also copies private fields marked
            // SerializeField, and it skips fields it cannot serialize.
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = Copy(source, map);
            foreach (var pair in map.Where(pair => !(pair.Key is Transform)))
                foreach (var field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsInitOnly))
                {
                    var value = field.GetValue(pair.Key);
                    field.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
                }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name);
            clone.SetActive(source.activeSelf);
            clone.transform.position = source.transform.position;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var component in source.components.Where(c => !(c is Transform)))
                map[component] = clone.Add((Component)Activator.CreateInstance(component.GetType()));
            foreach (var child in source.transform.children)
                Copy(child.gameObject, map).transform.parent = clone.transform;
            return clone;
        }

        /// <summary>Removes the object, its children, their coroutines and Invokes at the end of the frame.</summary>
        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield at once; the frame loop resumes it.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });
        public void StartCoroutine(string methodName) =>
            Engine.Resume(new Engine.Routine { owner = this, name = methodName, body = (IEnumerator)Engine.Call(this, methodName) });
        public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.body == routine);
        /// <summary>Stops this behaviour's coroutines that were started by the method's name.</summary>
        public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
        public static void print(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>The engine's part: runs frames of the scene that the scripts build.</summary>
    public static class Engine
    {
        internal class Routine { public MonoBehaviour owner; public string name; public IEnumerator body; public float resumeAt; }
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var live = Behaviours();
            foreach (var behaviour in live.Where(b => !b.started))
            {
                behaviour.started = true;
                // Unity calls Awake and OnEnable before Start; this loop never calls them, so code
                // placed there does not run here.
                Call(behaviour, "Start");
            }
            foreach (var behaviour in live) Call(behaviour, "Update");
            foreach (var routine in routines.ToList())
                if (routines.Contains(routine) && routine.resumeAt <= Time.time) Resume(routine);
            foreach (var invoke in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(invoke);
                Call(invoke.owner, invoke.method);
            }
            foreach (var agent in Object.FindObjectsOfType<NavMeshAgent>().Where(a => a.enabled)) agent.Move(deltaTime);
            // Unity can call OnGUI several times a frame, once per GUI event; here it runs exactly
            // once each frame.
            foreach (var behaviour in Behaviours()) Call(behaviour, "OnGUI");
            var removed = doomed.SelectMany(Tree).ToList();
            doomed.Clear();
            GameObject.all.RemoveAll(removed.Contains);
            routines.RemoveAll(r => removed.Contains(r.owner.gameObject));
            invokes.RemoveAll(i => removed.Contains(i.owner.gameObject));
        }

        /// <summary>Empties the scene and the in-memory PlayerPrefs and sets the clock back to 0.</summary>
        public static void Reset()
        {
            GameObject.all.Clear();
            routines.Clear();
            invokes.Clear();
            doomed.Clear();
            PlayerPrefs.values.Clear();
            Time.time = 0;
        }

        internal static void Resume(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.body.MoveNext()) return;
            // Only WaitForSeconds delays a routine here. Any other yielded value, such as Unity's
            // WaitForEndOfFrame or a nested coroutine, resumes it on the next frame.
            routine.resumeAt = Time.time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
            routines.Add(routine);
        }

        static List<MonoBehaviour> Behaviours() =>
            Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        static IEnumerable<GameObject> Tree(GameObject root) =>
            root.transform.children.SelectMany(c => Tree(c.gameObject)).Append(root);

        internal static object Call(MonoBehaviour behaviour, string method) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(behaviour, null);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        /// <summary>
        /// System.Random gives a different sequence than Unity's generator for the same seed, so
        /// seeded draws differ from Unity's.
        /// </summary>
        public static void InitState(int seed) => random = new System.Random(seed);
        /// <summary>An int from min up to max, max excluded.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    /// <summary>Float values by key, kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public static float GetFloat(string key) => values.TryGetValue(key, out var value) ? value : 0;
        public static void SetFloat(string key, float value) => values[key] = value;
    }
}

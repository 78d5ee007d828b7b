// Stand-in for the Unity engine (UnityEngine): only the members that the menu scripts call, and the
// part of the engine they rely on. Time runs in fixed frames that Time.Advance drives: a component's
// first frame calls its Main and then its Start, every frame its Update, its InvokeRepeating methods
// and its coroutines, on active objects of GameObject.scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // As in Unity, a missing object reads as false.
        public static implicit operator bool(Object o) => o != null;
    }

    public class GameObject : Object
    {
        // The loaded scene: every object made, in order. A new scene starts by clearing it.
        public static List<GameObject> scene = new List<GameObject>();
        public List<Component> components = new List<Component>();
        public bool activeSelf = true;

        public GameObject(string name) { this.name = name; scene.Add(this); }

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
                received |= behaviour.call(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class MonoBehaviour : Component
    {
        bool started;
        List<(IEnumerator routine, double due)> routines = new List<(IEnumerator, double)>();
        List<(string method, double due, float rate)> repeats = new List<(string, double, float)>();

        public static void print(object message) { Debug.Log(message); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            repeats.Add((methodName, Time.time + time, repeatRate));
        }

        // Runs the routine up to its first yield; a WaitForSeconds holds it for that long in engine time.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        // Calls the named public method, with value where it takes an argument; an IEnumerator it
        // returns is started as a coroutine. False when there is no such method.
        internal bool call(string method, object value)
        {
            var info = GetType().GetMethod(method);
            if (info == null) return false;
            object result = info.Invoke(this, info.GetParameters().Length == 0 ? null : new[] { value });
            if (result is IEnumerator routine) StartCoroutine(routine);
            return true;
        }

        internal void frame()
        {
            if (!started)
            {
                started = true;
                call("Main", null);
                call("Start", null);
            }
            call("Update", null);
            for (int i = 0; i < repeats.Count; i++)
                if (Time.due(repeats[i].due))
                {
                    repeats[i] = (repeats[i].method, repeats[i].due + repeats[i].rate, repeats[i].rate);
                    call(repeats[i].method, null);
                }
            foreach (var waiting in routines.ToArray())
                if (Time.due(waiting.due))
                {
                    routines.Remove(waiting);
                    StartCoroutine(waiting.routine);
                }
        }
    }

    public static class Time
    {
        public const double deltaTime = 0.05;
        public static int frameCount;
        public static double time => frameCount * deltaTime;

        internal static bool due(double at) => time + 1e-6 >= at;

        // Advances engine time by the given seconds, one fixed frame after another.
        public static void Advance(double seconds)
        {
            for (int i = (int)Math.Round(seconds / deltaTime); i > 0; i--)
            {
                frameCount++;
                foreach (GameObject go in GameObject.scene.ToArray())
                    if (go.activeSelf)
                        foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
                            behaviour.frame();
            }
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Saved values live in a plain file in the working folder, so the next start sees them.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> values = File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
        public static string GetString(string key) => values.TryGetValue(key, out string value) ? value : "";
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static void SetString(string key, string value) { values[key] = value; save(); }
        public static void DeleteAll() { values.Clear(); save(); }

        static void save() { File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value)); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Debug.Log("play " + clip.name); }
    }

    public struct Vector3
    {
        public static Vector3 zero = new Vector3();
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Max(min, Math.Min(max, value));
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static string loadedLevelName = "";

        public static void OpenURL(string url) { Debug.Log("open url " + url); }
        public static void LoadLevel(string name) { loadedLevelName = name; Debug.Log("load level " + name); }
        public static void Quit() { Debug.Log("quit"); }
    }
}

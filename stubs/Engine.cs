// Stand-in for the game engine (Unity): objects, components, life cycle, resources, input, time and
// saved preferences, run a frame a call by the start. Nothing is drawn or played: it is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine;

public class Object {
    public virtual string name { get; set; }
    internal virtual bool Dead => false;

    /// <summary>
    /// Activates what Resources.Load built from a prefab.
    /// </summary>
    public static Object Instantiate(Object original) {
        (original as GameObject)?.SetActive(true);
        // Unlike Unity, which returns a new copy, this stub activates and returns the original;
        // registered prefabs are rebuilt on each Load instead.
        return original;
    }

    // As in the engine, an object of an unloaded scene equals null.
    public static bool operator ==(Object a, Object b) {
        bool aNull = a is null || a.Dead, bNull = b is null || b.Dead;
        return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
}

public class GameObject : Object {
    internal bool dead, active = true;
    internal List<Component> components = new List<Component>();
    public Transform transform;
    internal override bool Dead => dead;

    public GameObject(string name = "GameObject") {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.objects.Add(this);
    }

    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Awake runs for what becomes active in the hierarchy; coroutines stop on what goes inactive.
    /// </summary>
    public void SetActive(bool value) {
        active = value;
        // Unlike Unity, no OnEnable or OnDisable message is sent here; only Awake runs, once, on
        // first activation.
        foreach (MonoBehaviour b in Engine.Behaviours(this).ToList()) {
            if (!value) b.coroutines.Clear();
            else if (!b.awoken && b.gameObject.activeInHierarchy) b.Awaken();
        }
    }

    public T AddComponent<T>() where T : Component {
        T component = Activator.CreateInstance<T>();
        component.gameObject = this;
        components.Add(component);
        if (activeInHierarchy && component is MonoBehaviour b) b.Awaken();
        return component;
    }

    public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

    public void SendMessage(string methodName) {
        // A method that no component has is skipped silently, whereas Unity's SendMessage by
        // default logs an error for a message without a receiver.
        foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName);
    }

    public static GameObject Find(string path) {
        IEnumerable<GameObject> level = Engine.Roots();
        GameObject found = null;
        foreach (string part in path.Split('/')) {
            found = level.FirstOrDefault(g => g.name == part && g.activeSelf);
            if (found == null) return null;
            level = found.transform.children.Select(t => t.gameObject);
        }
        return found;
    }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    internal override bool Dead => gameObject.Dead;

    public override string name {
        get { return gameObject.name; }
        set { gameObject.name = value; }
    }
}

public class Transform : Component {
    Transform parentTransform;
    public List<Transform> children = new List<Transform>();
    public Vector3 localPosition, localScale;

    public Transform parent {
        get { return parentTransform; }
        set {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }
}

public class MonoBehaviour : Component {
    internal bool awoken, started;
    internal List<IEnumerator> coroutines = new List<IEnumerator>();

    internal void Awaken() {
        awoken = true;
        Call("Awake");
    }

    // A message method such as Start or OnClick, private ones of base classes included.
    internal void Call(string method) {
        MethodInfo m = null;
        for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
            m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
        }
        m?.Invoke(this, null);
    }

    public void StartCoroutine(IEnumerator routine) {
        if (routine.MoveNext()) coroutines.Add(routine);
    }
}

/// <summary>
/// The player loop: the start runs it one frame a call.
/// </summary>
public static class Engine {
    internal static List<GameObject> objects = new List<GameObject>();
    internal static KeyCode key;
    static System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

    public static List<GameObject> Roots() => objects.Where(o => o.transform.parent == null).ToList();

    internal static IEnumerable<MonoBehaviour> Behaviours(GameObject go) =>
        go.components.OfType<MonoBehaviour>().Concat(go.transform.children.ToList().SelectMany(t => Behaviours(t.gameObject)));

    // Unloads the scene: its objects equal null from now on.
    public static void Reset() {
        foreach (GameObject go in objects) go.dead = true;
        objects.Clear();
    }

    // Start for the new, Update for all, then the coroutines that are due; the key is down this frame.
    public static void Frame(KeyCode pressed = KeyCode.None) {
        float now = (float)clock.Elapsed.TotalSeconds;
        Time.deltaTime = now - Time.time;
        Time.time = now;
        key = pressed;
        List<MonoBehaviour> live = Roots().SelectMany(Behaviours).Where(b => b.gameObject.activeInHierarchy).ToList();
        foreach (MonoBehaviour b in live.Where(b => !b.started)) {
            b.started = true;
            b.Call("Start");
        }
        foreach (MonoBehaviour b in live.Where(b => b.gameObject.activeInHierarchy)) b.Call("Update");
        foreach (MonoBehaviour b in live) {
            foreach (IEnumerator c in b.coroutines.ToList()) {
                if (b.coroutines.Contains(c) && !(c.Current is WaitForSeconds w && Time.time < w.until) && !c.MoveNext()) {
                    b.coroutines.Remove(c);
                }
            }
        }
        key = KeyCode.None;
    }
}

public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z) {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override string ToString() => $"({x:0.#}, {y:0.#}, {z:0.#})";

    public static float Distance(Vector3 a, Vector3 b) {
        Vector3 d = a - b;
        return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    }

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
        float dist = Distance(current, target);
        return dist <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / dist);
    }
}

/// <summary>
/// Files of the Resources folder beside the program, and prefabs that the start registers.
/// </summary>
public static class Resources {
    static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

    public static void AddPrefab(string path, Func<GameObject> make) {
        prefabs[path] = make;
    }

    public static Object Load(string path) {
        // Unlike Unity, which returns the same asset for a path, a registered prefab path builds a
        // new object on every call.
        if (prefabs.TryGetValue(path, out Func<GameObject> make)) return make();
        return LoadAll(Path.GetDirectoryName(path)).FirstOrDefault(o => o.name == Path.GetFileName(path));
    }

    public static Object[] LoadAll(string path) {
        string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
        if (!Directory.Exists(dir)) return new Object[0];
        return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(FromFile).Where(o => o != null).ToArray();
    }

    static Object FromFile(string file) {
        string name = Path.GetFileNameWithoutExtension(file);
        // Only these three file types load here; any other file gives null and is dropped, while
        // Unity loads many more asset types.
        switch (Path.GetExtension(file)) {
            case ".png": return new Texture { name = name };
            case ".wav": return new AudioClip { name = name };
            case ".txt": return new TextAsset { name = name, text = File.ReadAllText(file) };
        }
        return null;
    }
}

public class Texture : Object { }
public class AudioClip : Object { }
public class TextAsset : Object {
    public string text;
}

public class AudioSource : Component {
    public void PlayOneShot(AudioClip clip) {
        // Plays nothing, unlike Unity; it only logs the clip's name.
        Debug.Log("AudioSource.PlayOneShot " + clip?.name);
    }
}

public class Animation : Component {
    public string clip;

    public void Play(string animation) {
        // Only records and logs the clip name; nothing animates, and unlike Unity no bool is
        // returned.
        clip = animation;
        Debug.Log("Animation.Play " + animation);
    }
}

public class WaitForSeconds {
    internal float until;

    public WaitForSeconds(float seconds) {
        until = Time.time + seconds;
    }
}

public static class Time {
    public static float time, deltaTime;
}

public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft }

public static class Screen {
    public static ScreenOrientation orientation = ScreenOrientation.Portrait;
}

public enum KeyCode { None, Escape }

public static class Input {
    public static bool GetKeyDown(KeyCode key) => Engine.key == key;
}

public static class Random {
    public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
}

public static class Debug {
    public static void Log(object message) => Console.WriteLine(message);
}

/// <summary>
/// Kept in one JSON file; setting its path reads it.
/// </summary>
public static class PlayerPrefs {
    static string file;
    static Dictionary<string, string> prefs = new Dictionary<string, string>();

    public static string path {
        get { return file; }
        set {
            file = value;
            prefs = File.Exists(value) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(value)) : new Dictionary<string, string>();
        }
    }

    public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out string v) ? v : defaultValue;

    public static void SetString(string key, string value) {
        prefs[key] = value;
    }

    public static void Save() {
        // Unity writes to its own platform store; this stub writes the whole dictionary as JSON to
        // the set path, and nothing while no path is set.
        if (file != null) File.WriteAllText(file, JsonConvert.SerializeObject(prefs));
    }
}

// Stand-in for the Unity engine: only the members that src/ and host/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public static T FindObjectOfType<T>() where T : Object
    {
        T[] found = FindObjectsOfType<T>();
        return found.Length > 0 ? found[0] : null;
    }

    // Every object of the scene, active or not.
    public static T[] FindObjectsOfType<T>() where T : Object
    {
        List<T> found = new List<T>();
        foreach (GameObject go in GameObject.scene)
        {
            if (go is T t) found.Add(t);
            foreach (Component component in go.components)
            {
                if (component is T c) found.Add(c);
            }
        }
        return found.ToArray();
    }

    public static void Destroy(GameObject go)
    {
        if (go.activeInHierarchy) go.Send("OnDisable");
        GameObject.scene.Remove(go);
    }

    public static implicit operator bool(Object obj) => obj != null;
}

public class GameObject : Object
{
    internal static readonly List<GameObject> scene = new List<GameObject>();
    internal readonly List<Component> components = new List<Component>();
    public string name;
    public bool activeSelf { get; private set; } = true;
    public readonly Transform transform;

    public GameObject(string name = "New Game Object")
    {
        this.name = name;
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    public GameObject gameObject => this;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (value == activeSelf) return;
        activeSelf = value;
        Send(value ? "OnEnable" : "OnDisable");
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T();
        component.gameObject = this;
        components.Add(component);
        if (component is MonoBehaviour behaviour && activeInHierarchy) behaviour.Enable();
        return component;
    }

    public T GetComponent<T>() where T : Component => components.Find(c => c is T) as T;

    public static GameObject Find(string name) => scene.Find(go => go.name == name && go.activeInHierarchy);

    public void SendMessage(string methodName, object value = null)
    {
        if (!Send(methodName, value)) Debug.Log("SendMessage " + methodName + " has no receiver!");
    }

    // OnEnable also sends Awake on the first activation.
    internal bool Send(string methodName, object value = null)
    {
        bool received = false;
        foreach (Component component in components)
        {
            if (!(component is MonoBehaviour behaviour)) continue;
            if (methodName == "OnEnable") behaviour.Enable();
            else if (behaviour.Call(methodName, value)) received = true;
        }
        return received;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string name => gameObject.name;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    public T[] GetComponentsInChildren<T>() where T : Component
    {
        List<T> found = new List<T>();
        foreach (T component in FindObjectsOfType<T>())
        {
            for (Transform t = component.transform; t != null; t = t.parent)
            {
                if (t == transform)
                {
                    found.Add(component);
                    break;
                }
            }
        }
        return found.ToArray();
    }

    public T GetComponentInParent<T>() where T : Component
    {
        Transform t = transform;
        while (t != null && t.GetComponent<T>() == null) t = t.parent;
        return t?.GetComponent<T>();
    }
}

public class Transform : Component
{
    readonly List<Transform> children = new List<Transform>();
    Transform parentTransform;
    public Vector3 localScale = new Vector3(1, 1, 1);

    public Transform parent
    {
        get => parentTransform;
        set
        {
            parentTransform = value;
            value.children.Add(this);
        }
    }

    public int childCount => children.Count;

    public Transform GetChild(int index) => children[index];

    // A path below this transform, inactive children included.
    public Transform Find(string path)
    {
        Transform found = this;
        foreach (string name in path.Split('/'))
        {
            found = found?.children.Find(child => child.name == name);
        }
        return found;
    }

    public void SetSiblingIndex(int index)
    {
        parent.children.Remove(this);
        parent.children.Insert(index, this);
    }
}

public class MonoBehaviour : Component
{
    readonly List<IEnumerator> routines = new List<IEnumerator>();
    bool awoken, started;

    // Runs the routine to its first yield; the frames step it on.
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add(routine);
    }

    public void StopAllCoroutines() => routines.Clear();

    // One frame: each active behaviour gets Start once, Update, then one step of each coroutine started before.
    public static void RunFrame()
    {
        foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
        {
            if (!behaviour.gameObject.activeInHierarchy) continue;
            IEnumerator[] running = behaviour.routines.ToArray();
            if (!behaviour.started)
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            behaviour.Call("Update");
            foreach (IEnumerator routine in running)
            {
                if (behaviour.routines.Contains(routine) && !routine.MoveNext()) behaviour.routines.Remove(routine);
            }
        }
    }

    internal void Enable()
    {
        if (!awoken)
        {
            awoken = true;
            Call("Awake");
        }
        Call("OnEnable");
    }

    // As in the engine, an exception in a script method is logged and the frame goes on.
    internal bool Call(string methodName, object value = null)
    {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method == null) return false;
        try
        {
            ParameterInfo[] parameters = method.GetParameters();
            method.Invoke(this, parameters.Length == 0 ? null : new[] { value == null ? null : Convert.ChangeType(value, parameters[0].ParameterType) });
        }
        catch (Exception e)
        {
            Debug.Log(e.InnerException ?? e);
        }
        return true;
    }
}

public class AudioSource : Component { }

public class CanvasGroup : Component
{
    public float alpha = 1;
}

public record struct Vector3(float x, float y, float z);

public static class Time
{
    public static float timeScale = 1;
    public const float deltaTime = 1f / 60;
}

public enum RuntimePlatform { LinuxPlayer, Android }

public static class Application
{
    public static int targetFrameRate;
    public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    public static event Action quitting;

    public static void Quit()
    {
        PlayerPrefs.Save();
        quitting?.Invoke();
    }
}

// Kept in PlayerPrefs.txt beside the program, read on first use.
public static class PlayerPrefs
{
    static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
    static Dictionary<string, int> values;

    static Dictionary<string, int> Values
    {
        get
        {
            if (values != null) return values;
            values = new Dictionary<string, int>();
            foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
            {
                string[] pair = line.Split('=');
                values[pair[0]] = int.Parse(pair[1]);
            }
            return values;
        }
    }

    public static int GetInt(string key, int defaultValue = 0) => Values.GetValueOrDefault(key, defaultValue);
    public static void SetInt(string key, int value) => Values[key] = value;
    public static bool HasKey(string key) => Values.ContainsKey(key);
    public static void DeleteAll() => values = new Dictionary<string, int>();

    public static void Save()
    {
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, int> pair in Values) lines.Add(pair.Key + "=" + pair.Value);
        File.WriteAllLines(file, lines);
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public enum KeyCode { Escape }

public static class Input
{
    // The key that the host holds down for this frame.
    public static KeyCode? held;

    public static bool GetKey(KeyCode key) => held == key;
}

// Stand-in for the Unity engine: only the members that src/ and host/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    /// <summary>
    /// Unlike Unity, which returns only an active object, this can return an inactive one, since
    /// the search below includes inactive objects.
    /// </summary>
    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    // Active or not.
    public static T[] FindObjectsOfType<T>() where T : Object => GameObject.scene.SelectMany(go => go.components.Prepend<Object>(go)).OfType<T>().ToArray();

    /// <summary>
    /// Removes only this object, at once and with no OnDestroy, leaving its children in the scene,
    /// unlike Unity, which destroys the object and its children at the end of the frame.
    /// </summary>
    public static void Destroy(GameObject go)
    {
        if (go.activeInHierarchy) go.SendMessage("OnDisable");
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

    public GameObject(string name = null)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Only this object's own behaviours get OnEnable or OnDisable; unlike Unity, behaviours on its
    /// children are not told.
    /// </summary>
    public void SetActive(bool value)
    {
        if (value == activeSelf) return;
        activeSelf = value;
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
        {
            if (value) behaviour.Enable();
            else behaviour.Call("OnDisable");
        }
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T();
        component.gameObject = this;
        components.Add(component);
        if (component is MonoBehaviour behaviour && activeInHierarchy) behaviour.Enable();
        return component;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public static GameObject Find(string name) => scene.Find(go => go.name == name && go.activeInHierarchy);

    public void SendMessage(string methodName, object value = null)
    {
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>()) behaviour.Call(methodName, value);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string name => gameObject.name;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    /// <summary>
    /// Includes components on inactive objects, unlike Unity's default, which skips them.
    /// </summary>
    public T[] GetComponentsInChildren<T>() where T : Component => FindObjectsOfType<T>().Where(c => c.HasAncestor(transform)).ToArray();

    bool HasAncestor(Transform ancestor) => transform == ancestor || transform.parent != null && transform.parent.HasAncestor(ancestor);

    public T GetComponentInParent<T>() where T : Component => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
}

public class Transform : Component
{
    readonly List<Transform> children = new List<Transform>();
    Transform parentTransform;
    public Vector3 localScale;

    public Transform parent { get => parentTransform; set => (parentTransform = value).children.Add(this); }

    public int childCount => children.Count;

    public Transform GetChild(int index) => children[index];

    // Inactive children too.
    public Transform Find(string path) => path.Split('/').Aggregate(this, (found, name) => found?.children.Find(child => child.name == name));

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

    // Runs to the first yield; each frame runs a step.
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add(routine);
    }

    public void StopAllCoroutines() => routines.Clear();

    // Each active behaviour: Start once, Update, then a step of each earlier coroutine.
    public static void RunFrame()
    {
        foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
        {
            if (!behaviour.gameObject.activeInHierarchy) continue;
            IEnumerator[] running = behaviour.routines.ToArray();
            if (!behaviour.started) behaviour.Call("Start");
            behaviour.started = true;
            behaviour.Call("Update");
            foreach (IEnumerator routine in running)
            {
                if (behaviour.routines.Contains(routine) && !routine.MoveNext()) behaviour.routines.Remove(routine);
            }
        }
    }

    // Awake first, once.
    internal void Enable()
    {
        if (!awoken) Call("Awake");
        awoken = true;
        Call("OnEnable");
    }

    // A string argument is converted to the parameter's type.
    internal void Call(string methodName, object value = null)
    {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        Type type = method?.GetParameters().FirstOrDefault()?.ParameterType;
        method?.Invoke(this, type == null ? null : new[] { value == null ? null : Convert.ChangeType(value, type) });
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
    /// <summary>
    /// A fixed step, unlike Unity, where deltaTime is the measured time of the last frame.
    /// </summary>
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

// Kept in PlayerPrefs.txt beside the program.
public static class PlayerPrefs
{
    static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
    static Dictionary<string, int> values;

    static Dictionary<string, int> Values => values ??= File.Exists(file)
        ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
        : new Dictionary<string, int>();

    public static int GetInt(string key, int defaultValue = 0) => Values.GetValueOrDefault(key, defaultValue);
    public static void SetInt(string key, int value) => Values[key] = value;
    public static bool HasKey(string key) => Values.ContainsKey(key);
    public static void DeleteAll() => values = new Dictionary<string, int>();

    public static void Save() => File.WriteAllLines(file, Values.Select(pair => pair.Key + "=" + pair.Value));
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public enum KeyCode { Escape }

public static class Input
{
    // Held by the host for a frame.
    public static KeyCode? held;

    public static bool GetKey(KeyCode key) => held == key;
}

// Stand-in for the Google Play sign-in and leaderboard service: signing in succeeds only when SOCIAL_USER names the device's account.
public static class Social
{
    public static readonly LocalUser localUser = new LocalUser();
    public static readonly SocialPlatform Active = new SocialPlatform();

    public static void ShowLeaderboardUI() => Debug.Log("Leaderboard shown to " + Environment.GetEnvironmentVariable("SOCIAL_USER"));
}

public class SocialPlatform
{
    public LocalUser localUser = Social.localUser;
}

public class LocalUser
{
    public bool authenticated;

    public void Authenticate(Action<bool> callback) => callback(authenticated = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SOCIAL_USER")));
}

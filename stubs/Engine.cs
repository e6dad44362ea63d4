// A plain stand-in for the Unity engine, not the engine: the scene, components, frames and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool Destroyed;

    public virtual string name { get; set; }

    public static implicit operator bool(Object o) => (object)o != null && !o.Destroyed;

    public static bool operator ==(Object a, Object b) => a || b ? ReferenceEquals(a, b) : true;

    public static bool operator !=(Object a, Object b) => !(a == b);

    public override string ToString() => name + " (" + GetType().FullName + ")";

    /// <summary>
    /// Destruction happens at once here and sends no OnDisable or OnDestroy, whereas Unity destroys
    /// after the current Update loop and sends both.
    /// </summary>
    public static void Destroy(Object o)
    {
        if (o is Component c && c.gameObject.Components.Remove(c))
            c.Destroyed = true;
        else if (o is GameObject go && Engine.Objects.Remove(go))
        {
            go.transform.Children.ToList().ForEach(t => Destroy(t.gameObject));
            go.transform.SetParent(null);
            go.Components.ForEach(x => x.Destroyed = true);
            go.Destroyed = true;
        }
    }

    /// <summary>
    /// The rotation is ignored here, and scripts on the copy get no Awake or OnEnable, unlike
    /// Unity; only its audio sources with clips start.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject go = Clone(original, null);
        go.name += "(Clone)";
        go.transform.position = position;
        Engine.Awake(go);
        return go;
    }

    static GameObject Clone(GameObject original, Transform parent)
    {
        GameObject go = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
        go.transform.SetParent(parent);
        go.transform.localPosition = original.transform.localPosition;
        foreach (Component c in original.Components.Where(c => !(c is Transform)))
        {
            Component copy = (Component)c.MemberwiseClone();
            copy.gameObject = go;
            if (copy is MonoBehaviour m)
                m.Started = false;
            go.Components.Add(copy);
        }
        foreach (Transform child in original.transform.Children)
            Clone(child.gameObject, go.transform);
        return go;
    }

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live<Component>(false).OfType<T>().ToArray();
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf { get; internal set; } = true;
    public readonly Transform transform;
    internal readonly List<Component> Components = new List<Component>();

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        transform = (Transform)AddComponent(typeof(Transform));
        Engine.Objects.Add(this);
        foreach (Type type in components)
            AddComponent(type);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public Component AddComponent(Type type)
    {
        Component c = (Component)Activator.CreateInstance(type);
        c.gameObject = this;
        Components.Add(c);
        return c;
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Activating sends scripts no OnEnable here, unlike Unity; deactivating does send OnDisable,
    /// as in Unity.
    /// </summary>
    public void SetActive(bool value)
    {
        bool was = activeInHierarchy;
        if (was && !value)
        {
            foreach (Behaviour b in transform.GetComponentsInChildren<Behaviour>().Where(b => b.enabled && b.gameObject.activeInHierarchy))
                Engine.Disable(b);
        }
        activeSelf = value;
        if (!was && activeInHierarchy)
            Engine.Awake(this);
    }

    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

    public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T[] GetComponents<T>() => gameObject.Components.OfType<T>().ToArray();

    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

    /// <summary>
    /// Includes components on inactive children here, whereas Unity's overload without arguments
    /// skips them.
    /// </summary>
    public T[] GetComponentsInChildren<T>() => transform.Tree().SelectMany(t => t.gameObject.Components.OfType<T>()).ToArray();
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Transform parent { get; private set; }
    internal readonly List<Transform> Children = new List<Transform>();

    /// <summary>
    /// World position here is the sum of local offsets; rotation and scale are not applied, as they
    /// are in Unity.
    /// </summary>
    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public Transform root => parent == null ? this : parent.root;

    public void SetParent(Transform newParent)
    {
        Vector3 world = position;
        parent?.Children.Remove(this);
        parent = newParent;
        newParent?.Children.Add(this);
        position = world;
    }

    public Vector3 TransformPoint(Vector3 point) => position + point;

    public Vector3 InverseTransformPoint(Vector3 point) => point - position;

    internal IEnumerable<Transform> Tree() => Children.SelectMany(c => c.Tree()).Prepend(this);
}

public class Behaviour : Component
{
    bool On = true;

    public bool enabled
    {
        get => On;
        // Setting enabled to true sends no OnEnable here, unlike Unity.
        set
        {
            if (On && !value && gameObject.activeInHierarchy)
                Engine.Disable(this);
            On = value;
        }
    }
}

public class MonoBehaviour : Behaviour
{
    internal bool Started;

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine c = new Coroutine(this, routine);
        if (c.Step())
            Engine.Coroutines.Add(c);
        return c;
    }

    public static void print(object message) => Console.WriteLine(message ?? "Null");
}

public class Coroutine(MonoBehaviour owner, IEnumerator routine)
{
    internal readonly MonoBehaviour Owner = owner;
    internal float Wait;
    readonly Stack<IEnumerator> Routines = new Stack<IEnumerator>(new[] { routine });

    internal bool Step()
    {
        while (Routines.Count > 0)
        {
            IEnumerator e = Routines.Peek();
            if (!e.MoveNext())
                Routines.Pop();
            else if (e.Current is IEnumerator inner)
                Routines.Push(inner);
            else
            {
                // Any other yielded value, WaitForEndOfFrame included, resumes on the next frame
                // here; Unity resumes WaitForEndOfFrame later in the same frame.
                Wait = e.Current is WaitForSeconds w ? w.Seconds : 0.0f;
                return true;
            }
        }
        return false;
    }
}

public class WaitForEndOfFrame
{
}

public class WaitForSeconds(float seconds)
{
    internal readonly float Seconds = seconds;
}

public static class Time
{
    public static float deltaTime;
}

public static class Application
{
    public static void Quit() => Engine.QuitRequested = true;
}

// The host's calls.
public static class Engine
{
    public static readonly List<GameObject> Objects = new List<GameObject>();
    public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
    public static bool QuitRequested;
    internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        AudioSettings.dspTime += deltaTime;
        List<Coroutine> waiting = Coroutines.ToList();
        Physics2D.Simulate(deltaTime);
        Input.SendMouseMessages();
        foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.Started && b.enabled))
        {
            b.Started = true;
            Send(b, "Start");
        }
        foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.Started))
            if (b && b.enabled && b.gameObject.activeInHierarchy)
                Send(b, "Update");
        foreach (Coroutine c in waiting)
            if (!c.Owner || !c.Owner.gameObject.activeInHierarchy || (c.Wait -= deltaTime) <= 0.0001f && !c.Step())
                Coroutines.Remove(c);
        foreach (Animator a in Live<Animator>())
            a.Advance(deltaTime);
        Input.EndFrame();
    }

    internal static List<T> Live<T>(bool enabledOnly = true) => Objects.Where(o => o.activeInHierarchy)
        .SelectMany(o => o.Components.OfType<T>())
        .Where(c => !enabledOnly || !(c is Behaviour b) || b.enabled).ToList();

    internal static void Send(Component c, string message, params object[] args)
    {
        MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        m?.Invoke(c, m.GetParameters().Length == 0 ? null : args);
    }

    internal static void SendMessage(GameObject go, string message, params object[] args)
    {
        foreach (MonoBehaviour b in go.Components.OfType<MonoBehaviour>().ToList())
            Send(b, message, args);
    }

    internal static void Disable(Behaviour b)
    {
        (b as AudioSource)?.Stop();
        Send(b, "OnDisable");
    }

    internal static void Awake(GameObject go)
    {
        foreach (AudioSource s in go.transform.GetComponentsInChildren<AudioSource>())
            if (s.clip != null && s.enabled && s.gameObject.activeInHierarchy)
                s.Play();
    }
}

// Stand-in for the Unity engine (not Unity): the scene, its objects and its frame, in the engine's order.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public static readonly List<GameObject> scene = new();
    internal static readonly HashSet<Object> destroyed = new();
    static HashSet<(Collider, Collider)> touching = new();

    // Empties the scene and sets the time back to 0.
    public static void Reset()
    {
        scene.Clear();
        touching.Clear();
        Input.axes.Clear();
        Input.keys.Clear();
        Time.time = 0;
    }

    public static void Frame()
    {
        var components = scene.SelectMany(g => g.components).ToList();
        foreach (var c in components.Where(c => !c.started))
        {
            c.started = true;
            Call(c, "Start");
        }
        // FixedUpdate runs exactly once per frame here, whereas Unity can run it zero or several
        // times in a frame.
        components.ForEach(c => Call(c, "FixedUpdate"));

        var colliders = components.OfType<Collider>().ToList();
        var now = new HashSet<(Collider, Collider)>();
        foreach (var (a, b) in colliders.SelectMany((a, i) => colliders.Skip(i + 1).Select(b => (a, b))))
        {
            if ((a.isTrigger || b.isTrigger) && (a.GetComponent<Rigidbody>() ?? b.GetComponent<Rigidbody>()) != null
                && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
            {
                var message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                now.Add((a, b));
                a.gameObject.components.ForEach(c => Call(c, message, b));
                b.gameObject.components.ForEach(c => Call(c, message, a));
            }
        }
        // A pair that stops touching simply drops out of the set; no OnTriggerExit is sent, unlike
        // Unity.
        touching = now;

        // Messages also reach behaviours whose enabled is false, whereas Unity skips Update for
        // disabled ones.
        components.ForEach(c => Call(c, "Update"));
        var due = components.OfType<MonoBehaviour>().SelectMany(b => b.routines.Where(r => Time.time >= r.Value).Select(r => (b, r.Key)));
        foreach (var (behaviour, routine) in due.ToList())
        {
            behaviour.Step(routine);
        }
        // Only whole game objects leave the scene; a destroyed component stays and keeps getting
        // messages, whereas Unity removes it.
        scene.RemoveAll(destroyed.Contains);
        destroyed.Clear();
        Time.time += Time.deltaTime;
    }

    // Calls a script's message by name, private or not, as the engine does.
    internal static object Call(Component c, string method, params object[] args) =>
        c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
}

public class Object
{
    public string name;

    public static void Destroy(Object obj) => Engine.destroyed.Add(obj);
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.scene.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public static GameObject Find(string name) => Engine.scene.Find(g => g.name == name);

    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.FindAll(g => g.tag == tag).ToArray();
}

public class Component : Object
{
    internal bool started;

    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    // Each running coroutine, with the time at which it goes on.
    internal readonly Dictionary<IEnumerator, float> routines = new();

    public void StartCoroutine(IEnumerator routine) => Step(routine);

    public void StartCoroutine(string methodName) => Step((IEnumerator)Engine.Call(this, methodName));

    internal void Step(IEnumerator routine)
    {
        if (routine.MoveNext()) routines[routine] = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? Time.deltaTime);
        else routines.Remove(routine);
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

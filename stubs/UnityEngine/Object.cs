// Stand-in for Unity (UnityEngine): objects, components, scripts and coroutines, as far as the scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 660, 661
namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    // as in Unity, a destroyed object equals null and converts to false
    static bool Alive(Object o) => (object)o != null && !o.destroyed;
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => Alive(o);

    /// <summary>
    /// This destroys at once, whereas Unity waits until the end of the frame.
    /// </summary>
    public static void Destroy(Object obj) => Engine.Destroy(obj);
    public static void Destroy(Object obj, float t) => Engine.later.Add((obj, Engine.time + t));
    /// <summary>
    /// A component passed here fails the cast, whereas Unity keeps that component's GameObject.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

    public static T[] FindObjectsOfType<T>() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

    // clones a GameObject with its children and its components' field values, then wakes the clone's scripts
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        // The rotation is ignored here, unlike Unity. Fields are copied shallowly, so a reference
        // into the original still points there, whereas Unity redirects it to the clone.
        GameObject clone = Engine.Clone((GameObject)original, null);
        clone.name += "(Clone)";
        clone.transform.position = position;
        Engine.Wake();
        return clone;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new();
    internal bool kept;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.objects.Add(this);
    }

    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

    // a new script sleeps until Awake
    internal Component Attach(Component component)
    {
        component.gameObject = this;
        components.Add(component);
        if (component is MonoBehaviour script) Engine.asleep.Add(script);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal Component Copy() => (Component)MemberwiseClone();
}

// position is in the world; a child keeps its offset (localPosition) from its parent
public class Transform : Component
{
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);
    internal readonly List<Transform> children = new();
    Transform parentTransform;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public Transform parent
    {
        get => parentTransform;
        // The localPosition is kept, so the world position moves, whereas Unity keeps the world
        // position.
        set
        {
            parentTransform?.children.Remove(this);
            (parentTransform = value)?.children.Add(this);
        }
    }
}

public class MonoBehaviour : Component
{
    internal bool started;

    public static void print(object message) => Console.WriteLine(message);

    public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Engine.Any).Invoke(this, null));

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine coroutine = new Coroutine { owner = this, routine = routine };
        Engine.coroutines.Add(coroutine);
        coroutine.Advance();
        return coroutine;
    }
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

// goes on a later frame: after WaitForSeconds once that much scaled time has passed, after a Coroutine once it has ended
public sealed class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal bool done;
    int frame;
    float until;

    internal bool Ready => owner && Engine.frame > frame && Engine.time >= until && !(routine.Current is Coroutine other && !other.done);

    internal void Advance()
    {
        done = !routine.MoveNext();
        frame = Engine.frame;
        until = routine.Current is WaitForSeconds wait ? Engine.time + wait.seconds : 0;
    }
}

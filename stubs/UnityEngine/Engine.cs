// Stand-in for Unity (UnityEngine): frames, scenes, 2D physics, camera, input, sound and WWW, as far as the scripts use them.
// Engine is the host's door.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<MonoBehaviour> asleep = new();
    internal static readonly List<Coroutine> coroutines = new();
    internal static readonly List<(Object obj, float time)> later = new();
    public static readonly Dictionary<string, Action> scenes = new(); // each scene's builder, set by the host
    internal static int frame;
    internal static float time;
    static HashSet<(Collider2D, Collider2D)> touching = new();
    internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // takes an object and its children out of the scene: a prefab neither updates nor collides
    public static GameObject Prefab(GameObject prefab)
    {
        objects.Remove(prefab);
        prefab.transform.children.ForEach(child => Prefab(child.gameObject));
        return prefab;
    }

    // one frame of 1/60 s of unscaled time
    public static void Step()
    {
        frame++;
        float dt = Time.timeScale / 60;
        time += dt;
        Time.realtimeSinceStartup += 1 / 60f;
        foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>().Where(s => !s.started))
        {
            script.started = true;
            Send(script, "Start");
        }
        if (Time.timeScale > 0)
        {
            SendAll("FixedUpdate");
            Physics(dt);
        }
        SendAll("Update");
        coroutines.ToList().ForEach(c => { if (!c.done && c.Ready) c.Advance(); });
        coroutines.RemoveAll(c => c.done || !c.owner); // a destroyed script's coroutines stop
        later.Where(d => d.time <= time).ToList().ForEach(d => { later.Remove(d); Destroy(d.obj); });
        Input.touches = new Touch[0];
    }

    static void SendAll(string message) => Array.ForEach(Object.FindObjectsOfType<MonoBehaviour>(), script => Send(script, message));

    // calls a script's message method, private ones too, if the script is alive and active
    static void Send(MonoBehaviour script, string message, params object[] args)
    {
        if (script && script.gameObject.activeInHierarchy) script.GetType().GetMethod(message, Any)?.Invoke(script, args);
    }

    // calls Awake on the scripts made since the last call
    internal static void Wake()
    {
        MonoBehaviour[] scripts = asleep.ToArray();
        asleep.Clear();
        foreach (MonoBehaviour script in scripts) Send(script, "Awake");
    }

    // gravity (0, -9.81) times gravityScale moves the bodies; colliders that start to overlap tell both objects' scripts
    static void Physics(float dt)
    {
        foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
        {
            body.velocity += new Vector2(0, -9.81f) * (body.gravityScale * dt);
            body.transform.position += (Vector3)(body.velocity * dt);
        }
        BoxCollider2D[] colliders = Object.FindObjectsOfType<BoxCollider2D>();
        HashSet<(Collider2D, Collider2D)> now = new();
        for (int i = 0; i < colliders.Length; i++)
        {
            for (int j = i + 1; j < colliders.Length; j++)
            {
                BoxCollider2D a = colliders[i], b = colliders[j];
                Vector3 d = a.transform.position - b.transform.position;
                if (Math.Abs(d.x) * 2 < a.size.x + b.size.x && Math.Abs(d.y) * 2 < a.size.y + b.size.y && now.Add((a, b)) && !touching.Contains((a, b)))
                {
                    Trigger(a, b);
                    Trigger(b, a);
                }
            }
        }
        touching = now;
    }

    static void Trigger(Collider2D self, Collider2D other)
    {
        foreach (MonoBehaviour script in self.gameObject.components.OfType<MonoBehaviour>().ToArray()) if (other) Send(script, "OnTriggerEnter2D", other);
    }

    internal static void Destroy(Object obj)
    {
        if (!obj) return;
        obj.destroyed = true;
        if (obj is GameObject gameObject)
        {
            objects.Remove(gameObject);
            gameObject.components.ForEach(c => c.destroyed = true);
            gameObject.transform.children.ToList().ForEach(child => Destroy(child.gameObject));
        }
    }

    internal static GameObject Clone(GameObject original, Transform parent)
    {
        GameObject clone = new GameObject(original.name) { tag = original.tag };
        clone.SetActive(original.activeSelf);
        clone.transform.parent = parent;
        clone.transform.localPosition = original.transform.localPosition;
        clone.transform.localScale = original.transform.localScale;
        original.components.ForEach(component => clone.Attach(component.Copy()));
        original.transform.children.ForEach(child => Clone(child.gameObject, clone.transform));
        return clone;
    }
}

public static class Application
{
    // destroys every object not kept by DontDestroyOnLoad, builds the scene, then wakes its scripts
    public static void LoadLevel(string name)
    {
        Engine.objects.Where(o => o.transform.parent == null && !o.kept).ToList().ForEach(Engine.Destroy);
        Engine.scenes[name]();
        Engine.Wake();
    }
}

public static class Time
{
    public static float timeScale = 1;
    public static float realtimeSinceStartup { get; internal set; }
}

public static class Screen { public static int width, height; }

public static class Input
{
    public static Touch[] touches = new Touch[0]; // set by the host for one frame
    public static int touchCount => touches.Length;
    public static Vector3 mousePosition;
}

public struct Touch { public TouchPhase phase; public Vector2 position; }

public enum TouchPhase { Began, Moved, Ended }

public class TouchScreenKeyboard { public static bool hideInput; }

// always orthographic: the screen's height in pixels spans twice orthographicSize around the camera
public class Camera : Component
{
    public float orthographicSize = 5;

    public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        float unit = 2 * orthographicSize / Screen.height;
        return transform.position + new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, position.z);
    }
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;

    // a force over one physics step of 1/60 s, on a mass of 1
    public void AddForce(Vector2 force) => velocity += force * (1 / 60f);
}

public class Collider2D : Component { }

public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }

public class Material { public Vector2 mainTextureOffset; }

public class Renderer : Component { public Material material = new(); }

public class TrailRenderer : Renderer { public float time = 5; }

public class Sprite : Object { }

public class AudioSource : Component
{
    int playedFrame = -1;

    public bool isPlaying => playedFrame == Engine.frame;

    public void Play()
    {
        playedFrame = Engine.frame;
        if (!AudioListener.pause) Console.WriteLine("sound: " + gameObject.name);
    }
}

public static class AudioListener { public static bool pause; }

// a plain blocking HTTP GET
public class WWW
{
    static readonly HttpClient client = new();
    public string text, error;

    public WWW(string url)
    {
        try
        {
            HttpResponseMessage response = client.GetAsync(url).Result;
            text = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
        }
        catch (Exception e)
        {
            error = e.GetBaseException().Message;
        }
    }

    public static string EscapeURL(string s) => Uri.EscapeDataString(s);
}

// Stand-in for the Unity engine (not Unity's code): only what the game's scripts and the example host call, for a flat game with no renderer.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    static int count;
    internal int id = ++count;
    internal bool dead;
    public string name;

    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.dead) && (b is null || b.dead);
    public static bool operator !=(Object a, Object b) => !(a == b);

    internal Object Clone()
    {
        var copy = (Object)MemberwiseClone();
        copy.id = ++count;
        return copy;
    }

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var map = new Dictionary<GameObject, GameObject>();
        var copy = original.Copy(map, null);
        foreach (var g in map.Values)
            foreach (var c in g.components)
                foreach (var f in c.GetType().GetFields())
                {
                    if (f.GetValue(c) is GameObject o && map.ContainsKey(o)) f.SetValue(c, map[o]);
                    if (f.GetValue(c) is GameObject[] a) f.SetValue(c, Array.ConvertAll(a, e => e is not null && map.ContainsKey(e) ? map[e] : e));
                }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

    public static T[] FindObjectsOfType<T>() where T : Component
    {
        var found = new List<T>();
        foreach (var g in Engine.objects)
            foreach (var c in g.components)
                if (c is T t) found.Add(t);
        return found.ToArray();
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
}

public class MonoBehaviour : Component
{
    internal bool started;
}

public class GameObject : Object
{
    internal List<Component> components = new List<Component>();
    public Transform transform;
    public string tag = "Untagged";
    public int layer;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    /// <summary>
    /// No Awake or OnEnable is called when a script is added here, unlike Unity, which calls them
    /// at once; Engine.Frame calls only Start and Update.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (var c in components)
            if (c is T t) return t;
        return default;
    }

    public T[] GetComponentsInChildren<T>()
    {
        var found = new List<T>();
        Collect(found);
        return found.ToArray();
    }

    void Collect<T>(List<T> found)
    {
        foreach (var c in components)
            if (c is T t) found.Add(t);
        foreach (var k in transform.kids) k.gameObject.Collect(found);
    }

    // Calls the method of that name on each script of the object, as Unity finds it.
    public void SendMessage(string method, object value = null)
    {
        for (int i = 0; i < components.Count && !dead; i++)
            if (components[i] is MonoBehaviour) Engine.Call(components[i], method, value);
    }

    internal GameObject Copy(Dictionary<GameObject, GameObject> map, Transform parent)
    {
        var g = new GameObject(name) { tag = tag, layer = layer };
        map[this] = g;
        if (parent != null) g.transform.SetParent(parent);
        g.transform.localPosition = transform.localPosition;
        g.transform.rotation = transform.rotation;
        foreach (var c in components)
            if (!(c is Transform))
            {
                var k = (Component)c.Clone();
                k.gameObject = g;
                g.components.Add(k);
            }
        foreach (var t in transform.kids) t.gameObject.Copy(map, g.transform);
        return g;
    }

    internal void Kill()
    {
        dead = true;
        foreach (var c in components) c.dead = true;
        foreach (var t in transform.kids) t.gameObject.Kill();
    }
}

// Parents never turn in this game, so a child's world position is its parent's plus its own.
public class Transform : Component
{
    internal Transform parent;
    internal List<Transform> kids = new List<Transform>();
    public Vector3 localPosition;
    public Quaternion rotation;

    public Vector3 position
    {
        get { return parent == null ? localPosition : parent.position + localPosition; }
        set { localPosition = parent == null ? value : value - parent.position; }
    }
    public Vector3 up => new Vector3(-Mathf.Sin(rotation.z * Mathf.Deg2Rad), Mathf.Cos(rotation.z * Mathf.Deg2Rad), 0);
    public Transform root => parent == null ? this : parent.root;

    /// <summary>
    /// A null parent throws here, where Unity's SetParent(null) moves the object to the scene root.
    /// </summary>
    public void SetParent(Transform p)
    {
        var world = position;
        parent?.kids.Remove(this);
        parent = p;
        p.kids.Add(this);
        position = world;
    }
    public void Translate(Vector3 v, Space space) => position += v;
    public void Rotate(Vector3 euler, Space space) => rotation.z += euler.z;
}

/// <summary>
/// Unity's Collider2D is abstract and has no radius; here it is a circle, as CircleCollider2D is in
/// Unity.
/// </summary>
public class Collider2D : Component
{
    public float radius;
    public bool isTrigger;
}

public class Collision2D
{
    public GameObject gameObject;
}

public struct RaycastHit2D
{
    public Collider2D collider;
    public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
}

public static class Physics2D
{
    internal static Dictionary<long, Collider2D[]> touching = new Dictionary<long, Collider2D[]>();
    static Collider2D[] colliders = new Collider2D[0];

    // The first collider on the ray within the distance, one around the origin included.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        var hit = new RaycastHit2D();
        foreach (var c in colliders)
        {
            if ((layerMask >> c.gameObject.layer & 1) == 0) continue;
            Vector2 p = c.transform.position;
            float dx = p.x - origin.x, dy = p.y - origin.y, along = dx * direction.x + dy * direction.y;
            float half = c.radius * c.radius - (dx * dx + dy * dy - along * along);
            if (half <= 0 || along + Math.Sqrt(half) < 0) continue;
            float enter = Math.Max(0, along - (float)Math.Sqrt(half));
            if (enter <= distance)
            {
                distance = enter;
                hit.collider = c;
            }
        }
        return hit;
    }

    /// <summary>
    /// Contacts come from circle overlap alone: no Rigidbody2D is needed and solid colliders are
    /// never pushed apart, unlike Unity, which sends contact messages only where a Rigidbody2D
    /// takes part and separates solid bodies.
    /// </summary>
    internal static void Step()
    {
        colliders = Object.FindObjectsOfType<Collider2D>();
        var at = Array.ConvertAll(colliders, c => (Vector2)c.transform.position);
        var now = new Dictionary<long, Collider2D[]>();
        for (int i = 0; i < colliders.Length; i++)
            for (int j = i + 1; j < colliders.Length; j++)
            {
                float dx = at[i].x - at[j].x, dy = at[i].y - at[j].y, r = colliders[i].radius + colliders[j].radius;
                if (dx * dx + dy * dy < r * r)
                    now[(long)Math.Min(colliders[i].id, colliders[j].id) << 32 | (uint)Math.Max(colliders[i].id, colliders[j].id)] = new[] { colliders[i], colliders[j] };
            }
        foreach (var pair in touching)
            if (!now.ContainsKey(pair.Key)) Contact(pair.Value, "Exit");
        foreach (var pair in now) Contact(pair.Value, touching.ContainsKey(pair.Key) ? "Stay" : "Enter");
        touching = now;
    }

    static void Contact(Collider2D[] pair, string phase)
    {
        for (int i = 0; i < 2; i++)
        {
            if (pair[0].isTrigger || pair[1].isTrigger) pair[i].gameObject.SendMessage("OnTrigger" + phase + "2D", pair[1 - i]);
            else pair[i].gameObject.SendMessage("OnCollision" + phase + "2D", new Collision2D { gameObject = pair[1 - i].gameObject });
        }
    }
}

// What the Unity player does each frame; the host lays out each scene by name through Lay.
public static class Engine
{
    internal static List<GameObject> objects = new List<GameObject>();
    internal static HashSet<GameObject> doomed = new HashSet<GameObject>();
    public static Action<string> Lay;

    internal static void Call(Component c, string name, object value)
    {
        var m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
    }

    public static void Frame()
    {
        if (SceneManager.next != null)
        {
            objects.Clear();
            Physics2D.touching.Clear();
            Lay(SceneManager.active = SceneManager.next);
            SceneManager.next = null;
        }
        Physics2D.Step();
        var scripts = Object.FindObjectsOfType<MonoBehaviour>();
        foreach (var s in scripts)
            if (!s.started)
            {
                s.started = true;
                Call(s, "Start", null);
            }
        foreach (var s in scripts) Call(s, "Update", null);
        foreach (var g in doomed)
        {
            g.transform.parent?.kids.Remove(g.transform);
            g.Kill();
        }
        doomed.Clear();
        objects.RemoveAll(g => g.dead);
    }
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }
    public static float Distance(Vector2 a, Vector2 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }
    /// <summary>
    /// A zero vector gives NaN here, where Unity's Normalize returns the zero vector.
    /// </summary>
    public static Vector3 Normalize(Vector3 v) => v * (1 / (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z));
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

// Only turns about z, in degrees.
public struct Quaternion
{
    internal float z;
    public static Quaternion identity;
}

public enum Space { World }

public struct Color
{
    /// <summary>
    /// Left at its default value here, not cyan as in Unity.
    /// </summary>
    public static Color cyan;
}

public static class Debug
{
    /// <summary>
    /// Draws nothing, where Unity draws the line in the Scene view.
    /// </summary>
    public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
}

public static class Mathf
{
    public const float Rad2Deg = (float)(180 / Math.PI), Deg2Rad = (float)(Math.PI / 180);
    public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
    public static float Cos(float f) => (float)Math.Cos(f);
    public static float Sin(float f) => (float)Math.Sin(f);
}

public struct LayerMask
{
    public int value;
    static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Glass", "Gear" };
    public static int NameToLayer(string name) => Array.IndexOf(names, name);
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public static class Random
{
    static System.Random random = new System.Random();
    public static void InitState(int seed) => random = new System.Random(seed);
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Application
{
    public static event Action quitting;
    /// <summary>
    /// Only raises quitting, and the program goes on, where a Unity player would shut down.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
}

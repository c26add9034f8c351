// Stand-in for the Unity engine, not a rebuild: only the members the scripts and the host call, and a player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SN = System.Numerics;

namespace UnityEngine;

public class Object
{
    public string name;
    /// <summary>
    /// Only null is false here; Unity also treats destroyed objects as false, and its == likewise.
    /// </summary>
    public static implicit operator bool(Object o) => o is not null;
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !ReferenceEquals(a, b);
}

public class GameObject : Object
{
    public readonly List<Component> components = new();
    public readonly Transform transform;
    public int layer;
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this, name = name };
        if (component is Renderer && GetComponent<Renderer>()) return null; // one renderer per object
        components.Add(component);
        // Awake runs at once even on an inactive object; Unity waits until the object is active.
        Engine.Call(component, "Awake");
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour { internal bool started; }

// The player loop: each Frame advances Time, then calls Start once and Update on enabled MonoBehaviours of active objects.
public static class Engine
{
    public static readonly List<GameObject> objects = new();

    public static void Frame()
    {
        Time.time += Time.deltaTime;
        // Checks only each object's own activeSelf, so a child of an inactive parent still
        // updates, unlike Unity, which also needs active parents.
        var live = objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(m => m.enabled).ToList();
        foreach (var m in live.Where(m => !m.started))
        {
            m.started = true;
            Call(m, "Start");
        }
        foreach (var m in live.Where(m => m.enabled))
            Call(m, "Update");
    }

    internal static void Call(object target, string message) =>
        target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
}

// Children move with their parent; a parent's rotation and scale are not applied to them.
public class Transform : Component
{
    readonly List<Transform> children = new();
    public Transform parent { get; private set; }
    public Vector3 localPosition, localScale = Vector3.one;
    public Quaternion rotation = Quaternion.identity;

    public Vector3 position
    {
        get => parent ? parent.position + localPosition : localPosition;
        set => localPosition = parent ? value - parent.position : value;
    }

    /// <summary>
    /// Sets the world rotation and has no getter; Unity's localEulerAngles is relative to the
    /// parent.
    /// </summary>
    public Vector3 localEulerAngles { set => rotation = Quaternion.Euler(value.x, value.y, value.z); }

    public void SetParent(Transform newParent)
    {
        Vector3 p = position;
        parent?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
        position = p;
    }

    public Transform GetChild(int index) => children[index];
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => default;
    public static Vector2 one => new(1, 1);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float k) => new(a.x * k, a.y * k);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
    internal Vector3(SN.Vector3 v) : this(v.X, v.Y, v.Z) { }
    internal SN.Vector3 N => new SN.Vector3(x, y, z);
    public static Vector3 zero => default;
    public static Vector3 one => new(1, 1, 1);
    public static Vector3 up => new(0, 1);
    public Vector3 normalized => N == SN.Vector3.Zero ? zero : new Vector3(SN.Vector3.Normalize(N));
    public static float Distance(Vector3 a, Vector3 b) => (a - b).N.Length();
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.N + b.N);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.N - b.N);
    public static Vector3 operator *(Vector3 a, float k) => new(a.N * k);
    public static Vector3 operator *(float k, Vector3 a) => a * k;
    public static Vector3 operator /(Vector3 a, float k) => new(a.N / k);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Vector3Int
{
    public int x, y;
    public Vector3Int(int x, int y) { this.x = x; this.y = y; }
}

public struct Quaternion
{
    SN.Quaternion q;
    Quaternion(SN.Quaternion q) { this.q = q; }
    public static Quaternion identity => new(SN.Quaternion.Identity);
    public static Quaternion Euler(float x, float y, float z) =>
        new Quaternion(SN.Quaternion.CreateFromYawPitchRoll(y / Mathf.Rad2Deg, x / Mathf.Rad2Deg, z / Mathf.Rad2Deg));
    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new(SN.Quaternion.Lerp(a.q, b.q, Math.Clamp(t, 0, 1)));
    public static Vector3 operator *(Quaternion a, Vector3 v) => new(SN.Vector3.Transform(v.N, a.q));
    public override string ToString() => $"({q.X:F3}, {q.Y:F3}, {q.Z:F3}, {q.W:F3})";
}

public struct Color { public float r, g, b, a; public static Color red => new() { r = 1, a = 1 }; }

public static class Mathf
{
    public const float Rad2Deg = 180 / MathF.PI;
    public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
    public static float Pow(float f, float p) => MathF.Pow(f, p);
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);

    // Value noise: hashed lattice values in 0..1, smoothly blended.
    public static float PerlinNoise(float x, float y)
    {
        int i = (int)MathF.Floor(x), j = (int)MathF.Floor(y);
        float u = x - i, v = y - j;
        u *= u * (3 - 2 * u);
        v *= v * (3 - 2 * v);
        float Row(int r) => Hash(i, r) + (Hash(i + 1, r) - Hash(i, r)) * u;
        return Row(j) + (Row(j + 1) - Row(j)) * v;
    }

    static float Hash(int x, int y)
    {
        uint h = (uint)(x * 374761393 + y * 668265263);
        h = (h ^ h >> 13) * 1274126177;
        return (h ^ h >> 16) / (float)uint.MaxValue;
    }
}

public static class Random
{
    static readonly System.Random rng = new();

    public static Vector3 insideUnitSphere
    {
        get
        {
            Vector3 v;
            do v = new Vector3(Next(), Next(), Next()); while (v.N.LengthSquared() > 1);
            return v;
        }
    }

    static float Next() => (float)rng.NextDouble() * 2 - 1;
}

/// <summary>
/// A fixed step for every frame, where Unity measures real frame time.
/// </summary>
public static class Time { public static float time, deltaTime = 0.05f; }

public static class Screen { public static int width = 1920, height = 1080; }

// Set by the host from its mouse input.
public static class Input
{
    public static Vector3 mousePosition;
    public static bool leftButton;
    public static bool GetMouseButton(int button) => button == 0 && leftButton;
}

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

/// <summary>
/// Any layer but 0 gives an empty name, while Unity also names its other built-in layers.
/// </summary>
public struct LayerMask { public static string LayerToName(int layer) => layer == 0 ? "Default" : ""; }

public class Camera : Behaviour
{
    /// <summary>
    /// The camera whose Awake ran last, while Unity picks the enabled camera tagged MainCamera.
    /// </summary>
    public static Camera main;
    public float orthographicSize = 5;

    void Awake() => main = this;

    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        float k = 2 * orthographicSize / Screen.height;
        return transform.position + new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z);
    }
}

public class Sprite : Object { }

public class Renderer : Component { }

public class SpriteRenderer : Renderer { public Sprite sprite; }

public class Shader : Object { public static Shader Find(string name) => new() { name = name }; }

public class Material : Object
{
    public Material(Shader shader) { }
}

public class LineRenderer : Renderer
{
    Vector3[] points = new Vector3[2];
    public Material[] materials;
    public int sortingOrder;
    public float startWidth, endWidth;
    public Color startColor, endColor;
    public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
    public void SetPosition(int index, Vector3 p) => points[index] = p;
    public Vector3 GetPosition(int index) => points[index];
}

// A box of size, scaled by its transform; rotation is not taken into account.
public class Collider2D : Behaviour { public Vector2 size = Vector2.one; }

public static class Physics2D
{
    /// <summary>
    /// Ignores the angle and includes disabled colliders, which Unity's physics queries skip.
    /// </summary>
    public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle) =>
        Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<Collider2D>().Where(c =>
        {
            Vector2 p = c.transform.position;
            Vector3 s = c.transform.localScale;
            return MathF.Abs(p.x - point.x) * 2 < size.x + c.size.x * s.x && MathF.Abs(p.y - point.y) * 2 < size.y + c.size.y * s.y;
        }).ToArray();
}

public class Grid : Behaviour
{
    public Vector3 cellSize = new Vector3(1, 1);

    public Vector3Int WorldToCell(Vector3 p)
    {
        p -= transform.position;
        return new((int)MathF.Floor(p.x / cellSize.x), (int)MathF.Floor(p.y / cellSize.y));
    }

    public Vector3 GetCellCenterWorld(Vector3Int cell) =>
        transform.position + new Vector3((cell.x + 0.5f) * cellSize.x, (cell.y + 0.5f) * cellSize.y);
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max) { }
}

public class HideInInspector : Attribute { }

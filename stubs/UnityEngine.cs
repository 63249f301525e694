// Stand-in for the Unity engine: only the members the game's scripts and the example call. It keeps
// the scene as a flat list of objects, runs the engine's messages (Awake, OnEnable, OnDisable, Start,
// Update, invokes) and prints what a player would see. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StbImageWriteSharp;

namespace UnityEngine;

public class Object
{
    public virtual string name { get; set; }

    /// <summary>
    /// The body is empty here, so nothing is removed; Unity destroys the object.
    /// </summary>
    public static void Destroy(Object obj) { }

    /// <summary>
    /// Takes at most one component from each active object; Unity returns every matching component.
    /// </summary>
    public static Object[] FindObjectsOfType(Type type) => GameObject.All().Where(o => o.activeSelf).Select(o => o.GetComponent(type)).OfType<Object>().ToArray();
}

public class GameObject : Object
{
    static List<GameObject> all = new List<GameObject>();
    List<Component> components = new List<Component>();

    public string tag = "Untagged";
    public bool activeSelf { get; private set; }
    public Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        activeSelf = true;
        all.Add(this);
        transform = AddComponent<Transform>();
    }

    public Renderer renderer => GetComponent<Renderer>();

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T();
        c.gameObject = this;
        components.Add(c);
        if (activeSelf && c is MonoBehaviour)
        {
            (c as MonoBehaviour).Activate(true);
        }
        return c;
    }

    public void SetActive(bool value)
    {
        if (activeSelf == value)
        {
            return;
        }
        activeSelf = value;
        Console.WriteLine(name + (value ? " shown" : " hidden"));
        foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
        {
            m.Activate(value);
        }
    }

    /// <summary>
    /// Stays silent when no script has the method; Unity by default logs an error when nothing
    /// receives the message.
    /// </summary>
    public void SendMessage(string methodName, object value = null)
    {
        foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
        {
            m.Message(methodName, value);
        }
    }

    /// <summary>
    /// Matches hidden objects too and returns the first one created with the name; Unity's
    /// GameObject.Find returns only active objects.
    /// </summary>
    public static GameObject Find(string name) => all.Find(o => o.name == name);

    /// <summary>
    /// Also matches hidden objects, which Unity's lookup by tag skips.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => all.Find(o => o.tag == tag);

    internal static GameObject[] All() => all.ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public Animation animation => GetComponent<Animation>();
    public override string name => gameObject.name;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    const float Frame = 1f / 32;
    static List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
    bool awoken, started;

    public void Invoke(string methodName, float time) => invokes.Add((this, methodName, Time.time + time));

    public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.target == this && i.method == methodName);

    internal void Activate(bool active)
    {
        if (active && !awoken)
        {
            awoken = true;
            Message("Awake");
        }
        if (enabled)
        {
            Message(active ? "OnEnable" : "OnDisable");
        }
    }

    internal void Message(string methodName, object value = null)
    {
        MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (m != null)
        {
            m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    // Not Unity's: the host's loop, running frames for the given seconds of real time.
    public static void RunFrames(float seconds)
    {
        for (int f = 0; f < Math.Round(seconds / Frame); f++)
        {
            Time.time += Frame * Time.timeScale;
            foreach (GameObject o in GameObject.All())
            {
                foreach (MonoBehaviour m in o.GetComponents<MonoBehaviour>())
                {
                    if (!o.activeSelf || !m.enabled)
                    {
                        continue;
                    }
                    if (!m.started)
                    {
                        m.started = true;
                        m.Message("Start");
                    }
                    m.Message("Update");
                }
            }
            foreach (var i in invokes.ToArray())
            {
                if (i.due <= Time.time && invokes.Remove(i))
                {
                    i.target.Message(i.method);
                }
            }
        }
    }
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1f, 1f, 1f);
}

public struct Vector2
{
    public static Vector2 zero;
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;
}

public struct Color(float r, float g, float b, float a)
{
    public float r = r, g = g, b = b, a = a;
}

public struct Color32(byte r, byte g, byte b, byte a)
{
    public byte r = r, g = g, b = b, a = a;
}

public struct Rect(float x, float y, float width, float height)
{
    public float x = x, y = y, width = width, height = height;
}

public class TextMesh : Component
{
    string value;

    public string text
    {
        get { return value; }
        set { this.value = value; Console.WriteLine(name + ": " + value); }
    }
}

public class ParticleSystem : Component
{
    public Color startColor = new Color(1f, 1f, 1f, 1f);

    public void Play() { Console.WriteLine(name + " particles play"); }
}

public class Animation : Component
{
    float end;

    public bool isPlaying => Time.time < end;

    public void Play()
    {
        // Every animation lasts exactly one second here; in Unity the length comes from the clip.
        end = Time.time + 1f;
        Console.WriteLine(name + " animation plays");
    }
}

public class Collider : Component { }

public class Renderer : Component
{
    public Material material = new Material();
}

public class SpriteRenderer : Renderer
{
    public Sprite sprite;
}

public class Material : Object
{
    public Color color = new Color(1f, 1f, 1f, 1f);
}

public class Sprite : Object
{
    public Texture2D texture;

    /// <summary>
    /// Ignores rect and pivot and keeps the whole texture; Unity uses rect to cut out part of it.
    /// </summary>
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
}

public class AudioClip : Object { }

public class AudioSource : Component
{
    public AudioClip clip;
    public bool loop;

    public void Play() { Console.WriteLine(name + " plays " + clip.name + (loop ? " looping" : "")); }
}

public class Camera : Component
{
    public Color backgroundColor;
    public RenderTexture targetTexture;

    /// <summary>
    /// Fills the target with the background colour only; Unity draws the scene's objects.
    /// </summary>
    public void Render()
    {
        Color c = backgroundColor;
        Array.Fill(targetTexture.pixels, new Color32((byte)(c.r * 255), (byte)(c.g * 255), (byte)(c.b * 255), (byte)(c.a * 255)));
    }
}

public class Texture(int width, int height) : Object
{
    public int width = width, height = height;
    internal Color32[] pixels = new Color32[width * height];
}

public class RenderTexture : Texture
{
    public static RenderTexture active;

    public RenderTexture(int width, int height, int depth) : base(width, height) { }
}

public enum TextureFormat { RGB24 }

public class Texture2D(int width, int height) : Texture(width, height)
{
    public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

    public Color32[] GetPixels32() => (Color32[])pixels.Clone();

    public void SetPixels32(Color32[] colors) { pixels = (Color32[])colors.Clone(); }

    public void ReadPixels(Rect source, int destX, int destY)
    {
        Texture from = RenderTexture.active;
        for (int y = 0; y < source.height; y++)
        {
            Array.Copy(from.pixels, ((int)source.y + y) * from.width + (int)source.x, pixels, (destY + y) * width + destX, (int)source.width);
        }
    }

    public void Apply() { }

    public byte[] EncodeToPNG()
    {
        // Unity's rows run bottom-up, PNG's top-down.
        byte[] rgba = Enumerable.Range(0, height).SelectMany(y => pixels.Skip((height - 1 - y) * width).Take(width))
            .SelectMany(c => new[] { c.r, c.g, c.b, c.a }).ToArray();
        MemoryStream png = new MemoryStream();
        new ImageWriter().WritePng(rgba, width, height, ColorComponents.RedGreenBlueAlpha, png);
        return png.ToArray();
    }
}

public class TextAsset : Object
{
    public string text;
}

public static class Resources
{
    /// <summary>
    /// Only reads Resources/&lt;path&gt;.txt as text, and a missing file throws here, where Unity
    /// returns null.
    /// </summary>
    public static T Load<T>(string path) where T : Object =>
        new TextAsset { text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt")) } as T;
}

public static class PlayerPrefs
{
    /// <summary>
    /// Values live only in memory and are lost when the process ends; Unity saves them to disk.
    /// </summary>
    static Dictionary<string, string> values = new Dictionary<string, string>();

    public static void SetString(string key, string value)
    {
        values[key] = value;
        Console.WriteLine("PlayerPrefs " + key + " = " + value);
    }

    public static void SetInt(string key, int value) => SetString(key, value.ToString());

    public static int GetInt(string key, int defaultValue) => HasKey(key) ? int.Parse(values[key]) : defaultValue;

    public static bool HasKey(string key) => values.ContainsKey(key);
}

public static class Time
{
    public static float timeScale = 1f;
    public static float time;
}

public static class Application
{
    public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "GameData")).FullName;
}

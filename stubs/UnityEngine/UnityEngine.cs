// A plain stand-in for the Unity engine: what the scripts call, and a frame loop.
using System.Collections;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine;

public static class Engine
{
    public static bool quit;
    static System.Diagnostics.Stopwatch clock = new();
    public static void Frame()
    {
        Thread.Sleep(15);
        Time.deltaTime = Math.Min((float)clock.Elapsed.TotalSeconds, 1 / 3f);
        Time.time += Time.deltaTime;
        clock.Restart();
        foreach (GameObject g in GameObject.scene.ToArray())
            foreach (Component c in g.components)
                if (g.activeSelf && c is MonoBehaviour m)
                    m.Tick();
        foreach (Coroutine c in Coroutine.running.ToArray())
            if (Coroutine.running.Contains(c))
                c.Step();
    }
    public static void Run(float seconds)
    {
        for (float end = Time.time + seconds; Time.time < end;)
            Frame();
    }
}

public static class Time
{
    public static float deltaTime, time;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Log(message);
}

public static class Application
{
    public static string identifier, persistentDataPath;
    public static void Quit() => Engine.quit = true;
    public static void OpenURL(string url) => Debug.Log("open " + url);
}

public static class Input
{
    public static bool held;
    public static bool GetMouseButton(int button) => held;
}

public static class PlayerPrefs
{
    static string FileOf(string key) => Path.Combine(Application.persistentDataPath, key);
    public static int GetInt(string key, int defaultValue) => File.Exists(FileOf(key)) ? int.Parse(File.ReadAllText(FileOf(key))) : defaultValue;
    public static void SetInt(string key, int value) => File.WriteAllText(FileOf(key), value.ToString());
}

public static class JsonUtility
{
    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
}

public class Transform
{
    public void SetParent(Transform parent)
    {
    }
}

public class GameObject
{
    public static List<GameObject> scene = new();
    public string name;
    public bool activeSelf;
    public Transform transform = new();
    public List<Component> components = new();
    /// <summary>
    /// Unlike Unity, a new object starts inactive, and its scripts get nothing until
    /// SetActive(true).
    /// </summary>
    public GameObject(string name)
    {
        this.name = name;
        scene.Add(this);
    }
    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
    public void SetActive(bool value)
    {
        if (value && !activeSelf)
            components.ForEach(c => c.Enable());
        activeSelf = value;
    }
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    internal virtual void Enable()
    {
    }
}

public class MonoBehaviour : Component
{
    bool started;
    /// <summary>
    /// Only non-public methods are found, whereas Unity calls message methods whatever their
    /// access.
    /// </summary>
    void Send(string message) => GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, null);
    internal override void Enable()
    {
        // Sent on every reactivation, while Unity sends Awake once per object.
        Send("Awake");
        Send("OnEnable");
    }
    internal void Tick()
    {
        if (!started)
            Send("Start");
        started = true;
        Send("Update");
    }
    public Coroutine StartCoroutine(IEnumerator routine) => new Coroutine(this, routine).Start();
    public void StopCoroutine(Coroutine routine) => Coroutine.running.Remove(routine);
    public void StopAllCoroutines() => Coroutine.running.RemoveAll(c => c.owner == this);
    public static GameObject Instantiate(GameObject original)
    {
        GameObject copy = new(original.name);
        // The copy shares the original's components rather than cloning them as Unity does.
        copy.components.AddRange(original.components);
        copy.SetActive(true);
        return copy;
    }
    public static void Destroy(GameObject obj, float t) => new Coroutine(null, Remove(obj, t)).Start();
    static IEnumerator Remove(GameObject obj, float t)
    {
        yield return new WaitForSeconds(t);
        GameObject.scene.Remove(obj);
    }
}

public class Coroutine(MonoBehaviour owner, IEnumerator routine)
{
    internal static List<Coroutine> running = new();
    internal MonoBehaviour owner = owner;
    internal Coroutine Start()
    {
        running.Add(this);
        Step();
        return this;
    }
    internal void Step()
    {
        // Only a CustomYieldInstruction holds a coroutine back; anything else yielded, a coroutine
        // too, waits one frame, where Unity waits for that coroutine to end.
        if (!(routine.Current is CustomYieldInstruction wait && wait.keepWaiting || routine.MoveNext()))
            running.Remove(this);
    }
}

public abstract class CustomYieldInstruction
{
    public abstract bool keepWaiting { get; }
}

public class WaitForSeconds(float seconds) : CustomYieldInstruction
{
    float end = Time.time + seconds;
    public override bool keepWaiting => Time.time < end;
}

public class WWW(string url) : CustomYieldInstruction
{
    Task<byte[]> task = new HttpClient().GetByteArrayAsync(url);
    public override bool keepWaiting => !task.IsCompleted;
    public byte[] bytes => task.Result;
    public string text => Encoding.UTF8.GetString(bytes);
    public string error => task.Exception?.InnerException.Message;
}

public class AudioSource : Component
{
    public bool playOnAwake = true;
    public void Play() => Debug.Log("sound " + gameObject.name);
    internal override void Enable()
    {
        if (playOnAwake)
            Play();
    }
}

public class Texture;

public class AndroidJavaObject(string name)
{
    public override string ToString() => name;
    /// <summary>
    /// No Java is read: a string field gives its own name, others a new object named after it.
    /// </summary>
    public T GetStatic<T>(string fieldName) => (T)(typeof(T) == typeof(string) ? fieldName : (object)new AndroidJavaObject(name + "." + fieldName));
    public void Call(string methodName, params object[] args) => Debug.Log($"android {name}.{methodName}({string.Join(", ", args)})");
    public T Call<T>(string methodName, params object[] args)
    {
        Call(methodName, args);
        return default;
    }
}

public class AndroidJavaClass(string name) : AndroidJavaObject(name);

// Stand-in for the Unity engine's player loop: levels, prefabs, resources, the frame loop and the
// messages it sends to scripts. The start (example/) and the tests drive the game only through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
  /// <summary>Runs levels made in code the way the engine runs scene files.</summary>
  public static class Engine
  {
    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
      BindingFlags.DeclaredOnly;
    private static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();
    internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
    private static readonly List<GameObject> Level = new List<GameObject>();
    private static readonly List<GameObject> Doomed = new List<GameObject>();
    private static readonly Dictionary<(Type, string, int), MethodInfo> Methods =
      new Dictionary<(Type, string, int), MethodInfo>();
    private static string NextLevel;
    private static bool MakingPrefab;
    // Above zero while a level is built or an object copied: Awake waits until every field is set.
    private static int Holding;
    internal static int FrameCount;

    /// <summary>Registers a level and the code that builds its objects.</summary>
    public static void AddLevel(string name, Action build)
    {
      Levels[name] = build;
    }

    /// <summary>Registers an asset that Resources.Load finds under the path.</summary>
    public static void AddResource(string path, Object asset)
    {
      Assets[path] = asset;
    }

    /// <summary>Builds a prefab: its objects are assets, outside every level.</summary>
    public static GameObject Prefab(Func<GameObject> build)
    {
      MakingPrefab = true;
      try
      {
        return build();
      }
      finally
      {
        MakingPrefab = false;
      }
    }

    /// <summary>Loads a level at once, as the engine loads its first scene when the app starts.</summary>
    public static void Boot(string level)
    {
      Doomed.Clear();
      NextLevel = null;
      Load(level);
    }

    /// <summary>Runs one frame of the given length.</summary>
    public static void Frame(float seconds)
    {
      FrameCount++;
      Time.deltaTime = seconds * Time.timeScale;
      Time.Now += Time.deltaTime;
      MonoBehaviour[] scripts = Scripts();
      foreach (MonoBehaviour script in scripts)
      {
        if (script.enabled && !script.Started)
        {
          script.Started = true;
          Send(script, "Start");
        }
      }
      foreach (MonoBehaviour script in scripts)
      {
        if (script.enabled && script.Started && script.gameObject.activeInHierarchy)
        {
          Send(script, "Update");
        }
      }
      foreach (MonoBehaviour script in Scripts())
      {
        foreach (Routine routine in script.Routines.ToArray())
        {
          if (routine.Due)
          {
            routine.Step();
          }
        }
        script.Routines.RemoveAll(r => r.Done);
      }
      foreach (Animator animator in ActiveObjects().SelectMany(o => o.Components.OfType<Animator>()).ToArray())
      {
        if (animator.enabled)
        {
          animator.Advance(Time.deltaTime);
        }
      }
      foreach (GameObject doomed in Doomed.ToArray())
      {
        Remove(doomed);
      }
      Doomed.Clear();
      if (NextLevel != null)
      {
        string level = NextLevel;
        NextLevel = null;
        Load(level);
      }
    }

    /// <summary>Runs frames of 1/60 s for the given span.</summary>
    public static void Run(float seconds)
    {
      for (int frames = (int)Math.Round(seconds * 60); frames > 0; frames--)
      {
        Frame(1f / 60);
      }
    }

    /// <summary>Sends a message, such as OnApplicationPause, to every script of the level.</summary>
    public static void Broadcast(string message, params object[] args)
    {
      foreach (MonoBehaviour script in Scripts())
      {
        Send(script, message, args);
      }
    }

    /// <summary>The active objects of the loaded level, in the order they were made.</summary>
    public static GameObject[] ActiveObjects()
    {
      return Level.Where(o => o.activeInHierarchy).ToArray();
    }

    internal static void RequestLevel(string level)
    {
      if (Levels.ContainsKey(level))
      {
        NextLevel = level;
      }
      else
      {
        Debug.LogError("Level '" + level + "' couldn't be loaded because it has not been added to the build settings");
      }
    }

    internal static void Register(GameObject made)
    {
      made.IsAsset = MakingPrefab;
      if (!MakingPrefab)
      {
        Level.Add(made);
      }
    }

    /// <summary>Runs Awake once on each component of an active level object, and below it.</summary>
    internal static void Awaken(GameObject target, bool children = true)
    {
      if (Holding > 0 || target.IsAsset || !target.activeInHierarchy)
      {
        return;
      }
      foreach (Component component in target.Components.ToArray())
      {
        if (!component.Awoken)
        {
          component.Awoken = true;
          Send(component, "Awake");
        }
      }
      foreach (Transform child in children ? target.transform.Children.ToArray() : new Transform[0])
      {
        Awaken(child.gameObject);
      }
    }

    internal static void Destroy(GameObject target)
    {
      if (!target.IsAsset && !Doomed.Contains(target))
      {
        Doomed.Add(target);
      }
    }

    internal static GameObject Clone(GameObject original)
    {
      Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
      GameObject copy;
      Holding++;
      try
      {
        copy = CopyTree(original, null, copies);
        copy.name = original.name + "(Clone)";
        foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component))
        {
          for (Type type = pair.Key.GetType(); type != typeof(Object); type = type.BaseType)
          {
            foreach (FieldInfo field in type.GetFields(Members))
            {
              if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
              {
                field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), copies));
              }
            }
          }
        }
      }
      finally
      {
        Holding--;
      }
      Awaken(copy);
      return copy;
    }

    /// <summary>Calls a script's method by name, whatever its access, as the engine's messages do.</summary>
    internal static void Send(Component target, string message, params object[] args)
    {
      Type type = target.GetType();
      if (!Methods.TryGetValue((type, message, args.Length), out MethodInfo method))
      {
        for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
        {
          method = t.GetMethods(Members).FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
        }
        Methods[(type, message, args.Length)] = method;
      }
      if (method != null)
      {
        Guard(() =>
        {
          // A method that returns IEnumerator runs as a coroutine, as Start and animation events do.
          if (method.Invoke(target, args) is IEnumerator routine)
          {
            ((MonoBehaviour)target).StartCoroutine(routine);
          }
        });
      }
    }

    /// <summary>Runs script code; an exception is logged and the frame goes on, as in the engine.</summary>
    internal static bool Guard(Action run)
    {
      try
      {
        run();
        return true;
      }
      catch (Exception e)
      {
        Debug.LogError((e is TargetInvocationException ? e.InnerException : e).ToString());
        return false;
      }
    }

    private static MonoBehaviour[] Scripts()
    {
      return ActiveObjects().SelectMany(o => o.Components.OfType<MonoBehaviour>()).Where(s => s.Awoken).ToArray();
    }

    private static void Load(string level)
    {
      foreach (GameObject old in Level.ToArray())
      {
        Remove(old);
      }
      Holding++;
      try
      {
        Levels[level]();
      }
      finally
      {
        Holding--;
      }
      // As a scene file: every field is set, then Awake runs in the order the objects were made.
      foreach (GameObject made in Level.ToArray())
      {
        Awaken(made, false);
      }
    }

    private static void Remove(GameObject target)
    {
      if (!Level.Contains(target))
      {
        return;
      }
      foreach (Transform child in target.transform.Children.ToArray())
      {
        Remove(child.gameObject);
      }
      Level.Remove(target);
      target.transform.parent?.Children.Remove(target.transform);
      foreach (MonoBehaviour script in target.Components.OfType<MonoBehaviour>())
      {
        if (script.Awoken)
        {
          Send(script, "OnDestroy");
        }
        script.Routines.Clear();
      }
    }

    private static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
    {
      GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
      copy.transform.SetParent(parent, false);
      copies[original] = copy;
      copies[original.transform] = copy.transform;
      foreach (Component component in original.Components.Skip(1))
      {
        Component made = (Component)Activator.CreateInstance(component.GetType(), true);
        made.gameObject = copy;
        copy.Components.Add(made);
        copies[component] = made;
      }
      foreach (Transform child in original.transform.Children)
      {
        CopyTree(child.gameObject, copy.transform, copies);
      }
      return copy;
    }

    /// <summary>Copies a saved field: references inside the copy follow it, lists are copied.</summary>
    private static object CopyValue(object value, Dictionary<Object, Object> copies)
    {
      switch (value)
      {
        case Object reference:
          return copies.TryGetValue(reference, out Object copy) ? copy : reference;
        case Delegate call:
          return call.Target is Object target && copies.TryGetValue(target, out Object moved)
            ? Delegate.CreateDelegate(call.GetType(), moved, call.Method) : call;
        case Button.ButtonClickedEvent clicked:
          Button.ButtonClickedEvent calls = new Button.ButtonClickedEvent();
          foreach (Action call in clicked.Calls)
          {
            calls.AddListener((Action)CopyValue(call, copies));
          }
          return calls;
        case Array array:
          Array items = (Array)array.Clone();
          for (int i = 0; i < items.Length; i++)
          {
            items.SetValue(CopyValue(array.GetValue(i), copies), i);
          }
          return items;
        case IList list when value.GetType().IsGenericType:
          IList copied = (IList)Activator.CreateInstance(value.GetType());
          foreach (object item in list)
          {
            copied.Add(CopyValue(item, copies));
          }
          return copied;
        default:
          return value;
      }
    }
  }

  /// <summary>A running coroutine and what it waits for.</summary>
  internal sealed class Routine
  {
    private readonly IEnumerator Body;
    private double Until;
    private int Frame;

    internal Routine(IEnumerator body)
    {
      Body = body;
    }

    internal bool Done { get; private set; }

    /// <summary>Due once a later frame comes and any wait for seconds of game time is over.</summary>
    internal bool Due
    {
      get { return !Done && Frame < Engine.FrameCount && Time.Now >= Until - 1e-6; }
    }

    internal void Step()
    {
      Frame = Engine.FrameCount;
      Done = true;
      if (Engine.Guard(() => Done = !Body.MoveNext()) && !Done)
      {
        // null, or a finished WWW, resumes next frame.
        Until = Body.Current is WaitForSeconds wait ? Time.Now + wait.Seconds : 0;
      }
    }
  }
}

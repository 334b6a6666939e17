// Stand-in for the Unity engine: objects, components and transforms, just enough to run the game's
// scripts on .NET. Their life (Awake, Start, Update, Destroy) is driven by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  /// <summary>Base of everything the engine keeps: game objects, components and assets.</summary>
  public class Object
  {
    /// <summary>The object's name.</summary>
    public virtual string name { get; set; }

    /// <summary>Copies a game object with its children and components.</summary>
    public static Object Instantiate(Object original)
    {
      return Engine.Clone((GameObject)original);
    }

    /// <summary>Destroys a game object at the end of the frame.</summary>
    public static void Destroy(Object obj)
    {
      Engine.Destroy((GameObject)obj);
    }

    /// <summary>The name, as the engine prints an object.</summary>
    public override string ToString()
    {
      return name;
    }
  }

  /// <summary>An asset made in code, such as a card definition.</summary>
  public class ScriptableObject : Object
  {
  }

  /// <summary>A node of a level: a name, a tag, a transform and components.</summary>
  public sealed class GameObject : Object
  {
    internal readonly List<Component> Components = new List<Component>();
    internal bool IsAsset;

    /// <summary>The tag that FindWithTag looks for.</summary>
    public string tag = "Untagged";

    /// <summary>Whether the object itself is set active.</summary>
    public bool activeSelf { get; internal set; } = true;

    /// <summary>The object's transform, always a RectTransform.</summary>
    public Transform transform { get; private set; }

    /// <summary>Makes an object in the level, or in a prefab while one is being built.</summary>
    public GameObject(string name)
    {
      this.name = name;
      Engine.Register(this);
      transform = new RectTransform { gameObject = this };
      Components.Add(transform);
    }

    /// <summary>The object itself.</summary>
    public GameObject gameObject
    {
      get { return this; }
    }

    /// <summary>Whether the object and every parent are active.</summary>
    public bool activeInHierarchy
    {
      get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    /// <summary>Activates or deactivates the object; a first activation runs Awake below it.</summary>
    public void SetActive(bool value)
    {
      activeSelf = value;
      Engine.Awaken(this);
    }

    /// <summary>Adds a component; it wakes at once on an active level object.</summary>
    public T AddComponent<T>() where T : Component
    {
      T component = (T)Activator.CreateInstance(typeof(T), true);
      component.gameObject = this;
      Components.Add(component);
      Engine.Awaken(this);
      return component;
    }

    /// <summary>The first component of type T, a base type matching too.</summary>
    public T GetComponent<T>()
    {
      return Components.OfType<T>().FirstOrDefault();
    }

    /// <summary>The first active level object with the tag, or null.</summary>
    public static GameObject FindWithTag(string tag)
    {
      return FindGameObjectsWithTag(tag).FirstOrDefault();
    }

    /// <summary>The first active level object with the tag, or null.</summary>
    public static GameObject FindGameObjectWithTag(string tag)
    {
      return FindWithTag(tag);
    }

    /// <summary>Every active level object with the tag.</summary>
    public static GameObject[] FindGameObjectsWithTag(string tag)
    {
      return Engine.ActiveObjects().Where(o => o.tag == tag).ToArray();
    }
  }

  /// <summary>A part of a game object.</summary>
  public class Component : Object
  {
    internal bool Awoken;

    /// <summary>The object this component is on.</summary>
    public GameObject gameObject { get; internal set; }

    /// <summary>The object's transform.</summary>
    public Transform transform
    {
      get { return gameObject.transform; }
    }

    /// <summary>The object's name.</summary>
    public override string name
    {
      get { return gameObject.name; }
      set { gameObject.name = value; }
    }

    /// <summary>The 4.x shortcut to the object's AudioSource.</summary>
    public AudioSource audio
    {
      get { return GetComponent<AudioSource>(); }
    }

    /// <summary>The first component of type T on the same object.</summary>
    public T GetComponent<T>()
    {
      return gameObject.GetComponent<T>();
    }
  }

  /// <summary>A component that can be switched off.</summary>
  public class Behaviour : Component
  {
    [SerializeField]
    private bool m_Enabled = true;

    /// <summary>Whether the component takes part: Update runs and graphics draw only when on.</summary>
    public bool enabled
    {
      get { return m_Enabled; }
      set { m_Enabled = value; }
    }
  }

  /// <summary>A script component; the engine sends it Awake, Start, Update and the rest.</summary>
  public class MonoBehaviour : Behaviour
  {
    internal readonly List<Routine> Routines = new List<Routine>();
    internal bool Started;

    /// <summary>Runs the routine at once to its first yield, then once a frame as it asks.</summary>
    public void StartCoroutine(IEnumerator routine)
    {
      Routine started = new Routine(routine);
      Routines.Add(started);
      started.Step();
    }
  }

  /// <summary>Position, scale and place in the hierarchy.</summary>
  public class Transform : Component
  {
    internal readonly List<Transform> Children = new List<Transform>();
    private Transform Parent;

    /// <summary>Position relative to the parent.</summary>
    public Vector3 localPosition;

    /// <summary>Scale relative to the parent.</summary>
    public Vector3 localScale = Vector3.one;

    /// <summary>World position: the parent's position plus the local position.</summary>
    public Vector3 position
    {
      get { return Parent == null ? localPosition : Parent.position + localPosition; }
      set { localPosition = Parent == null ? value : value - Parent.position; }
    }

    /// <summary>The parent; assigning it keeps the world position.</summary>
    public Transform parent
    {
      get { return Parent; }
      set { SetParent(value, true); }
    }

    /// <summary>Moves this under a new parent, keeping the world or the local position.</summary>
    public void SetParent(Transform parent, bool worldPositionStays)
    {
      Vector3 world = position;
      if (Parent != null)
      {
        Parent.Children.Remove(this);
      }
      Parent = parent;
      if (Parent != null)
      {
        Parent.Children.Add(this);
      }
      if (worldPositionStays)
      {
        position = world;
      }
    }
  }

  /// <summary>The transform of a UI object.</summary>
  public class RectTransform : Transform
  {
  }

  /// <summary>Marks a private field that the engine saves and copies.</summary>
  [AttributeUsage(AttributeTargets.Field)]
  public sealed class SerializeField : Attribute
  {
  }

  /// <summary>Shows a string field as a text area in the editor.</summary>
  [AttributeUsage(AttributeTargets.Field)]
  public sealed class TextAreaAttribute : Attribute
  {
  }

  /// <summary>Names a component that a script expects beside it.</summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public sealed class RequireComponent : Attribute
  {
    /// <summary>Records the required component type.</summary>
    public RequireComponent(Type type)
    {
    }
  }
}

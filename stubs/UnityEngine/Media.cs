// Stand-in for the Unity engine's animation, sound, art and canvases. Sounds are named on standard
// output; sprites, textures and clips are named placeholders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  /// <summary>Plays named states whose timed events call script methods on the object.</summary>
  public class Animator : Behaviour
  {
    [SerializeField]
    private Dictionary<int, (float Time, string Method)[]> States = new Dictionary<int, (float, string)[]>();
    private int State;
    private float Elapsed;
    private int NextEvent;
    private bool Playing;

    /// <summary>The hash that names a state.</summary>
    public static int StringToHash(string name)
    {
      return name.GetHashCode();
    }

    /// <summary>Gives the animator a state: methods called at their times, in seconds, into it.</summary>
    public void AddState(string name, params (float Time, string Method)[] events)
    {
      States[StringToHash(name)] = events;
    }

    /// <summary>Enters the state from its start, unless the animator is in it already.</summary>
    public void Play(int hash)
    {
      if (!(Playing && State == hash))
      {
        State = hash;
        Elapsed = 0;
        NextEvent = 0;
        Playing = States.ContainsKey(hash);
      }
    }

    /// <summary>Setting the parameter true enters the state of that name.</summary>
    public void SetBool(string name, bool value)
    {
      if (value)
      {
        Play(StringToHash(name));
      }
    }

    internal void Advance(float seconds)
    {
      if (!Playing)
      {
        return;
      }
      Elapsed += seconds;
      (float Time, string Method)[] events = States[State];
      while (NextEvent < events.Length && events[NextEvent].Time <= Elapsed + 1e-5f)
      {
        string method = events[NextEvent++].Method;
        foreach (MonoBehaviour script in gameObject.Components.OfType<MonoBehaviour>().ToArray())
        {
          Engine.Send(script, method);
        }
      }
    }
  }

  /// <summary>A placeholder sound with a name and a length.</summary>
  public class AudioClip : Object
  {
    /// <summary>Makes a placeholder clip.</summary>
    public AudioClip(string name, float length)
    {
      this.name = name;
      this.length = length;
    }

    /// <summary>Length in seconds.</summary>
    public float length { get; private set; }
  }

  /// <summary>Plays clips; its loudspeaker is a line on standard output.</summary>
  public class AudioSource : Behaviour
  {
    /// <summary>The clip to play.</summary>
    public AudioClip clip;

    /// <summary>Loudness from 0 to 1.</summary>
    public float volume = 1;

    /// <summary>Plays the clip.</summary>
    public void Play()
    {
      Console.WriteLine("[sound] " + clip.name);
    }

    /// <summary>Stops the clip.</summary>
    public void Stop()
    {
      Console.WriteLine("[sound stops] " + clip?.name);
    }
  }

  /// <summary>A placeholder picture.</summary>
  public class Sprite : Object
  {
    /// <summary>Makes a named, blank sprite.</summary>
    public Sprite(string name)
    {
      this.name = name;
    }
  }

  /// <summary>A placeholder texture.</summary>
  public class Texture2D : Object
  {
  }

  /// <summary>The root of a UI.</summary>
  public class Canvas : Behaviour
  {
  }

  /// <summary>Draws a UI object.</summary>
  public class CanvasRenderer : Component
  {
  }
}

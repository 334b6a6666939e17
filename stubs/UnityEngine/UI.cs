// Stand-in for the Unity engine's UI: graphics, texts, buttons and toggles, without drawing.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
  /// <summary>Something drawn on a canvas.</summary>
  public class Graphic : Behaviour
  {
    [SerializeField]
    private Color m_Color = Color.white;

    /// <summary>The tint; graphics start white.</summary>
    public Color color
    {
      get { return m_Color; }
      set { m_Color = value; }
    }
  }

  /// <summary>A picture.</summary>
  public class Image : Graphic
  {
    /// <summary>The picture shown.</summary>
    public Sprite sprite;
  }

  /// <summary>A label.</summary>
  public class Text : Graphic
  {
    /// <summary>The words shown.</summary>
    public string text = string.Empty;
  }

  /// <summary>A control the user can use while it is interactable.</summary>
  public class Selectable : Behaviour
  {
    /// <summary>Whether the user can use it.</summary>
    public bool interactable = true;

    /// <summary>Animation plays the object's Animator state "Pressed" on a click.</summary>
    public Transition transition;

    /// <summary>The Image on the same object.</summary>
    public Image image
    {
      get { return GetComponent<Image>(); }
    }

    /// <summary>How the control shows a press.</summary>
    public enum Transition
    {
      None,
      Animation
    }
  }

  /// <summary>A button that calls its listeners when clicked.</summary>
  public class Button : Selectable
  {
    /// <summary>What a click calls.</summary>
    public ButtonClickedEvent onClick = new ButtonClickedEvent();

    /// <summary>A user's click: the press animation, then the listeners.</summary>
    public void Click()
    {
      if (transition == Transition.Animation)
      {
        GetComponent<Animator>().Play(Animator.StringToHash("Pressed"));
      }
      onClick.Invoke();
    }

    /// <summary>The calls a click makes.</summary>
    public class ButtonClickedEvent
    {
      internal readonly List<Action> Calls = new List<Action>();

      /// <summary>Adds a call.</summary>
      public void AddListener(Action call)
      {
        Calls.Add(call);
      }

      /// <summary>Makes every call; an exception is logged, as in the engine.</summary>
      public void Invoke()
      {
        foreach (Action call in Calls.ToArray())
        {
          Engine.Guard(call);
        }
      }
    }
  }

  /// <summary>An on/off switch.</summary>
  public class Toggle : Selectable
  {
    /// <summary>Whether it is on.</summary>
    public bool isOn;
  }
}

using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part. It builds the levels, loads the main menu, then carries out
/// the commands typed on standard input, one a line, until the input ends.
/// </summary>
public static class Program
{
  private const float FrameLength = 1f / 60;

  /// <summary>Runs the game from the main menu.</summary>
  public static void Main()
  {
    Boot();
    for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
    {
      Command(line);
    }
    Engine.Broadcast("OnApplicationQuit");
  }

  /// <summary>Registers the levels, loads "MainMenu" and runs one frame.</summary>
  public static void Boot()
  {
    Levels.Register();
    Engine.Boot("MainMenu");
    Engine.Frame(FrameLength);
  }

  /// <summary>
  /// Carries out one command: click, toggle, wait, screen, background or foreground. A user's action
  /// lands in a frame, so the frame that follows it runs at once.
  /// </summary>
  public static void Command(string line)
  {
    string[] words = line.Trim().Split(' ', 2);
    string name = words.Length > 1 ? words[1].Trim() : string.Empty;
    switch (words[0])
    {
      case "click":
        Button button = Find<Button>(name, b => b.enabled && b.interactable);
        if (button == null)
        {
          Console.WriteLine("Nothing named '" + name + "' can be clicked.");
        }
        else
        {
          button.Click();
          Engine.Frame(FrameLength);
        }
        break;
      case "toggle":
        Toggle toggle = Find<Toggle>(name, t => t.interactable);
        if (toggle == null)
        {
          Console.WriteLine("Nothing named '" + name + "' can be toggled.");
        }
        else
        {
          toggle.isOn = !toggle.isOn;
          Console.WriteLine(name + " is " + (toggle.isOn ? "on" : "off"));
          Engine.Frame(FrameLength);
        }
        break;
      case "wait":
        float seconds;
        if (float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
          Engine.Run(seconds);
        }
        else
        {
          Console.WriteLine("wait needs a number of seconds.");
        }
        break;
      case "screen":
        foreach (GameObject shown in Engine.ActiveObjects())
        {
          Text text = shown.GetComponent<Text>();
          if (text != null && text.enabled)
          {
            Console.WriteLine(shown.name + ": " + text.text);
          }
        }
        Console.WriteLine("Buttons: " + string.Join(", ", Engine.ActiveObjects().Select(o => o.GetComponent<Button>())
          .Where(b => b != null && b.enabled && b.interactable).Select(b => b.name)));
        break;
      case "background":
        Engine.Broadcast("OnApplicationPause", true);
        Engine.Frame(FrameLength);
        break;
      case "foreground":
        Engine.Broadcast("OnApplicationPause", false);
        Engine.Frame(FrameLength);
        break;
      case "":
        break;
      default:
        Console.WriteLine("Commands: click NAME, toggle NAME, wait SECONDS, screen, background, foreground.");
        break;
    }
  }

  /// <summary>The first active object of that name whose T can be used.</summary>
  private static T Find<T>(string name, Func<T, bool> usable) where T : Component
  {
    return Engine.ActiveObjects().Where(o => o.name == name).Select(o => o.GetComponent<T>())
      .FirstOrDefault(c => c != null && usable(c));
  }
}

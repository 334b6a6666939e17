// Stand-in for the Unity engine's services: level loading, resources, saved preferences, web
// requests, the log, random numbers and game time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
  /// <summary>The running app.</summary>
  public static class Application
  {
    /// <summary>Loads a registered level at the end of the frame.</summary>
    public static void LoadLevel(string name)
    {
      Engine.RequestLevel(name);
    }
  }

  /// <summary>Assets found by path.</summary>
  public static class Resources
  {
    /// <summary>The asset registered under the path when it is a T, else null.</summary>
    public static T Load<T>(string path) where T : Object
    {
      return Engine.Assets.TryGetValue(path, out Object asset) ? asset as T : null;
    }

    /// <summary>Every asset stays registered for the whole run, so nothing is unloaded.</summary>
    public static void UnloadUnusedAssets()
    {
    }
  }

  /// <summary>Settings kept in a key=value file named by PLAYERPREFS_FILE, so they last across runs.</summary>
  public static class PlayerPrefs
  {
    private static readonly Dictionary<string, string> Values = new Dictionary<string, string>();
    private static string LoadedPath;

    /// <summary>Whether the key is saved.</summary>
    public static bool HasKey(string key)
    {
      return Load().ContainsKey(key);
    }

    /// <summary>The saved text, empty when missing.</summary>
    public static string GetString(string key)
    {
      return Load().TryGetValue(key, out string value) ? value : string.Empty;
    }

    /// <summary>Saves the text and writes the file.</summary>
    public static void SetString(string key, string value)
    {
      Load()[key] = value;
      File.WriteAllLines(LoadedPath, Values.Select(pair => pair.Key + "=" + pair.Value));
    }

    private static Dictionary<string, string> Load()
    {
      string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
      if (string.IsNullOrEmpty(path))
      {
        path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");
      }
      // Read at first use of a file; a test that points the variable at another file starts afresh.
      if (path != LoadedPath)
      {
        LoadedPath = path;
        Values.Clear();
        foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
        {
          int split = line.IndexOf('=');
          if (split > 0)
          {
            Values[line.Substring(0, split)] = line.Substring(split + 1);
          }
        }
      }
      return Values;
    }
  }

  /// <summary>
  /// A web request, finished before the constructor returns. It goes to WWW_REDIRECT in place of the
  /// URL's scheme, host and port; with that unset nothing is sent and it fails as offline.
  /// </summary>
  public class WWW : IDisposable
  {
    private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
    private HttpResponseMessage Response;

    /// <summary>Sends a GET for the URL.</summary>
    public WWW(string url)
    {
      string redirect = Environment.GetEnvironmentVariable("WWW_REDIRECT");
      if (string.IsNullOrEmpty(redirect))
      {
        error = "Offline: WWW_REDIRECT is not set";
        return;
      }
      try
      {
        Response = Client.GetAsync(redirect.TrimEnd('/') + new Uri(url).PathAndQuery).Result;
        text = Response.Content.ReadAsStringAsync().Result;
        error = Response.IsSuccessStatusCode ? null : (int)Response.StatusCode + " " + Response.ReasonPhrase;
      }
      catch (Exception e)
      {
        error = e.GetBaseException().Message;
      }
    }

    /// <summary>Null on a success status, else the reason.</summary>
    public string error { get; private set; }

    /// <summary>The body of the answer.</summary>
    public string text { get; private set; } = string.Empty;

    /// <summary>Releases the answer's connection and buffers.</summary>
    public void Dispose()
    {
      Response?.Dispose();
    }
  }

  /// <summary>The log, a line on standard output for each message.</summary>
  public static class Debug
  {
    /// <summary>Writes a message.</summary>
    public static void Log(object message)
    {
      Console.WriteLine(message);
    }

    /// <summary>Writes an error.</summary>
    public static void LogError(object message)
    {
      Console.WriteLine("Error: " + message);
    }
  }

  /// <summary>The engine's shared random numbers.</summary>
  public static class Random
  {
    private static System.Random Generator = new System.Random();

    /// <summary>Reseeds the numbers.</summary>
    public static int seed
    {
      set { Generator = new System.Random(value); }
    }

    /// <summary>An integer from min up to max, max excluded.</summary>
    public static int Range(int min, int max)
    {
      return max > min ? Generator.Next(min, max) : min;
    }

    /// <summary>A number from min to max, both ends included.</summary>
    public static float Range(float min, float max)
    {
      const int steps = 1 << 24;
      return min + (max - min) * Generator.Next(steps + 1) / steps;
    }
  }

  /// <summary>Game time, scaled by timeScale.</summary>
  public static class Time
  {
    internal static double Now;

    /// <summary>The last frame's length times timeScale.</summary>
    public static float deltaTime { get; internal set; }

    /// <summary>Scaled time since the start.</summary>
    public static float time
    {
      get { return (float)Now; }
    }

    /// <summary>How fast game time runs; 0 freezes waits and movement while frames still run.</summary>
    public static float timeScale { get; set; } = 1;
  }

  /// <summary>Yielded by a coroutine to resume after seconds of game time.</summary>
  public class WaitForSeconds
  {
    internal readonly float Seconds;

    /// <summary>Waits the given seconds.</summary>
    public WaitForSeconds(float seconds)
    {
      Seconds = seconds;
    }
  }
}

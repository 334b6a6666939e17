using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test is a fresh run of the app: its own preferences file, offline, unpaid billing.</summary>
public abstract class GameTest : IDisposable
{
  /// <summary>This test's preferences file.</summary>
  protected readonly string Prefs = Path.GetTempFileName();

  /// <summary>Points the app at a new preferences file.</summary>
  protected GameTest()
  {
    Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Prefs);
    Environment.SetEnvironmentVariable("WWW_REDIRECT", null);
  }

  /// <summary>Leaves billing unpaid and time running for the next test.</summary>
  public void Dispose()
  {
    Billing.Pays = false;
    Time.timeScale = 1;
    File.Delete(Prefs);
  }

  /// <summary>Types commands into the start.</summary>
  protected static void Do(params string[] commands)
  {
    foreach (string command in commands)
    {
      Program.Command(command);
    }
  }

  /// <summary>Whether an active object of that name is in the level.</summary>
  protected static bool Shown(string name)
  {
    return Engine.ActiveObjects().Any(o => o.name == name);
  }

  /// <summary>The component on the first active object of that name.</summary>
  protected static T Find<T>(string name)
  {
    return Engine.ActiveObjects().First(o => o.name == name).GetComponent<T>();
  }

  /// <summary>The text shown by the first active object of that name.</summary>
  protected static string TextOf(string name)
  {
    return Find<Text>(name).text;
  }

  /// <summary>A private field, read as the tests' window into a script.</summary>
  protected static T Field<T>(object target, string name)
  {
    FieldInfo field = null;
    for (Type type = target.GetType(); field == null; type = type.BaseType)
    {
      field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
    }
    return (T)field.GetValue(target);
  }

  /// <summary>Runs frames until the condition holds, for at most the given seconds of game time.</summary>
  protected static void Until(Func<bool> done, float seconds = 60)
  {
    for (int frame = 0; frame < seconds * 60 && !done(); frame++)
    {
      Engine.Frame(1f / 60);
    }
    Assert.True(done());
  }

  /// <summary>What the app writes on standard output while the action runs.</summary>
  protected static string Output(Action action)
  {
    TextWriter console = Console.Out;
    StringWriter captured = new StringWriter();
    Console.SetOut(captured);
    try
    {
      action();
    }
    finally
    {
      Console.SetOut(console);
    }
    return captured.ToString();
  }

  /// <summary>Runs the start as a user would, with the lines as input; returns what it printed.</summary>
  protected string RunExample(string input)
  {
    ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
    {
      RedirectStandardInput = true,
      RedirectStandardOutput = true
    };
    start.Environment["PLAYERPREFS_FILE"] = Prefs;
    start.Environment.Remove("WWW_REDIRECT");
    using Process run = Process.Start(start);
    run.StandardInput.Write(input);
    run.StandardInput.Close();
    string output = run.StandardOutput.ReadToEnd();
    run.WaitForExit();
    return output;
  }

  /// <summary>Points web requests at a local listener that answers 200, or at a closed port.</summary>
  protected static void Connect(bool online)
  {
    TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    listener.Start();
    Environment.SetEnvironmentVariable("WWW_REDIRECT", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
    if (!online)
    {
      listener.Stop();
      return;
    }
    new Thread(() =>
    {
      while (true)
      {
        using TcpClient client = listener.AcceptTcpClient();
        using StreamReader request = new StreamReader(client.GetStream());
        while (!string.IsNullOrEmpty(request.ReadLine()))
        {
        }
        byte[] answer = "HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok"u8.ToArray();
        client.GetStream().Write(answer);
      }
    }) { IsBackground = true }.Start();
  }
}

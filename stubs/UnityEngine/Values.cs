// Stand-in for the Unity engine's value types: vectors and colours.
using System;

namespace UnityEngine
{
  /// <summary>A point or scale in 3D.</summary>
  public struct Vector3
  {
    /// <summary>The coordinates.</summary>
    public float x, y, z;

    /// <summary>Makes a vector.</summary>
    public Vector3(float x, float y, float z)
    {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    /// <summary>(1, 1, 1).</summary>
    public static Vector3 one
    {
      get { return new Vector3(1, 1, 1); }
    }

    /// <summary>The point a fraction t of the way from a to b, t clamped to 0..1.</summary>
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
      t = Math.Clamp(t, 0, 1);
      return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    /// <summary>Adds two vectors.</summary>
    public static Vector3 operator +(Vector3 a, Vector3 b)
    {
      return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    /// <summary>Subtracts two vectors.</summary>
    public static Vector3 operator -(Vector3 a, Vector3 b)
    {
      return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }
  }

  /// <summary>A colour with float channels from 0 to 1.</summary>
  public struct Color
  {
    /// <summary>The channels.</summary>
    public float r, g, b, a;

    /// <summary>An opaque colour.</summary>
    public Color(float r, float g, float b) : this(r, g, b, 1)
    {
    }

    /// <summary>A colour with alpha.</summary>
    public Color(float r, float g, float b, float a)
    {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }

    /// <summary>Named colours.</summary>
    public static Color red
    {
      get { return new Color(1, 0, 0); }
    }

    /// <summary>Named colours.</summary>
    public static Color green
    {
      get { return new Color(0, 1, 0); }
    }

    /// <summary>Named colours.</summary>
    public static Color yellow
    {
      get { return new Color(1, 0.92f, 0.016f); }
    }

    /// <summary>Named colours.</summary>
    public static Color white
    {
      get { return new Color(1, 1, 1); }
    }
  }

  /// <summary>A colour with byte channels.</summary>
  public struct Color32
  {
    /// <summary>The channels.</summary>
    public byte r, g, b, a;

    /// <summary>Makes a colour.</summary>
    public Color32(byte r, byte g, byte b, byte a)
    {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }

    /// <summary>The colour a fraction t of the way from a to b, t clamped to 0..1.</summary>
    public static Color32 Lerp(Color32 a, Color32 b, float t)
    {
      t = Math.Clamp(t, 0, 1);
      return new Color32((byte)(a.r + (b.r - a.r) * t), (byte)(a.g + (b.g - a.g) * t),
        (byte)(a.b + (b.b - a.b) * t), (byte)(a.a + (b.a - a.a) * t));
    }

    /// <summary>The same colour with float channels.</summary>
    public static implicit operator Color(Color32 c)
    {
      return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }
  }
}

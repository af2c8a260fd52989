// Stand-in for the engine's Rect value type (headless, draws nothing).
using System;

namespace UnityEngine;

public struct Rect : IEquatable<Rect>
{
  float mX, mY, mWidth, mHeight;

  public Rect(float x, float y, float width, float height)
  {
    mX = x;
    mY = y;
    mWidth = width;
    mHeight = height;
  }

  public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }

  public static Rect zero => new Rect(0f, 0f, 0f, 0f);

  public float x { get => mX; set => mX = value; }
  public float y { get => mY; set => mY = value; }
  public float width { get => mWidth; set => mWidth = value; }
  public float height { get => mHeight; set => mHeight = value; }

  public Vector2 position
  {
    get => new Vector2(mX, mY);
    set
    {
      mX = value.x;
      mY = value.y;
    }
  }

  public Vector2 size
  {
    get => new Vector2(mWidth, mHeight);
    set
    {
      mWidth = value.x;
      mHeight = value.y;
    }
  }

  public Vector2 center => new Vector2(mX + mWidth / 2f, mY + mHeight / 2f);

  public float xMin
  {
    get => mX;
    set
    {
      float max = xMax;
      mX = value;
      mWidth = max - mX;
    }
  }

  public float yMin
  {
    get => mY;
    set
    {
      float max = yMax;
      mY = value;
      mHeight = max - mY;
    }
  }

  public float xMax { get => mX + mWidth; set => mWidth = value - mX; }
  public float yMax { get => mY + mHeight; set => mHeight = value - mY; }

  public Vector2 min => new Vector2(xMin, yMin);
  public Vector2 max => new Vector2(xMax, yMax);

  public bool Contains(Vector2 point) =>
    point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;

  public bool Contains(Vector3 point) => Contains(new Vector2(point.x, point.y));

  public static bool operator ==(Rect a, Rect b) => a.Equals(b);
  public static bool operator !=(Rect a, Rect b) => !a.Equals(b);

  public bool Equals(Rect o) => mX == o.mX && mY == o.mY && mWidth == o.mWidth && mHeight == o.mHeight;
  public override bool Equals(object other) => other is Rect r && Equals(r);
  public override int GetHashCode() => HashCode.Combine(mX, mY, mWidth, mHeight);
  public override string ToString() => $"(x:{mX:F2}, y:{mY:F2}, width:{mWidth:F2}, height:{mHeight:F2})";
}

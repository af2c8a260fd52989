// Stand-in for the engine's textures, sprites and image helpers (headless, draws nothing). A Texture2D
// keeps a Color32 buffer so pixel code works; nothing is ever rendered into it. Image decoding only reads
// the size from a PNG or JPEG header; the pixels stay blank.
using System;

namespace UnityEngine;

public enum TextureFormat
{
  Alpha8 = 1,
  RGB24 = 3,
  RGBA32 = 4,
  ARGB32 = 5,
}

public enum RenderTextureFormat
{
  ARGB32 = 0,
  Depth = 1,
  Default = 7,
}

public enum FilterMode
{
  Point = 0,
  Bilinear = 1,
  Trilinear = 2,
}

public enum TextureWrapMode
{
  Repeat = 0,
  Clamp = 1,
  Mirror = 2,
}

public class Texture : Object
{
  internal int mWidth;
  internal int mHeight;

  public virtual int width
  {
    get => mWidth;
    set => mWidth = value;
  }

  public virtual int height
  {
    get => mHeight;
    set => mHeight = value;
  }

  public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
  public TextureWrapMode wrapMode { get; set; }
}

public sealed class Texture2D : Texture
{
  Color32[] mPixels;

  public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

  public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
  {
    format = textureFormat;
    Resize(width, height);
  }

  public TextureFormat format { get; private set; }

  internal void Resize(int w, int h)
  {
    mWidth = Math.Max(1, w);
    mHeight = Math.Max(1, h);
    mPixels = new Color32[mWidth * mHeight];
  }

  public Color GetPixel(int x, int y)
  {
    x = Mathf.Clamp(x, 0, mWidth - 1);
    y = Mathf.Clamp(y, 0, mHeight - 1);
    return mPixels[y * mWidth + x];
  }

  public void SetPixel(int x, int y, Color color)
  {
    if (x < 0 || y < 0 || x >= mWidth || y >= mHeight) return;
    mPixels[y * mWidth + x] = color;
  }

  public Color32[] GetPixels32() => (Color32[])mPixels.Clone();

  public void SetPixels32(Color32[] colors)
  {
    if (colors == null) return;
    Array.Copy(colors, mPixels, Math.Min(colors.Length, mPixels.Length));
  }

  /// <summary>Copies from the active render target; headless there is nothing drawn, so the area turns clear.</summary>
  public void ReadPixels(Rect source, int destX, int destY)
  {
    for (int y = 0; y < (int)source.height; y++)
      for (int x = 0; x < (int)source.width; x++)
        SetPixel(destX + x, destY + y, Color.clear);
  }

  public void Apply() { }

  public void Apply(bool updateMipmaps) { }
}

public sealed class RenderTexture : Texture
{
  public static RenderTexture active { get; set; }

  public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
  {
    mWidth = width;
    mHeight = height;
    this.depth = depth;
    this.format = format;
  }

  public int depth { get; set; }
  public RenderTextureFormat format { get; set; }
  public bool IsCreated() => mCreated;

  bool mCreated;

  public bool Create() => mCreated = true;

  public void Release() => mCreated = false;

  public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) =>
    new RenderTexture(width, height, depthBuffer, format);

  public static void ReleaseTemporary(RenderTexture temp) => temp?.Release();
}

public class Sprite : Object
{
  internal Sprite() { }

  public Texture2D texture { get; internal set; }
  public Rect rect { get; internal set; }
  public Vector2 pivot { get; internal set; }
  public float pixelsPerUnit { get; internal set; } = 100f;

  public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
    new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };

  public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
}

public static class ImageConversion
{
  /// <summary>Reads the image size from a PNG or JPEG header and blanks the texture to it; false for other data.</summary>
  public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
  {
    if (tex == null || data == null || !ImageSize.TryRead(data, out int w, out int h)) return false;
    tex.Resize(w, h);
    return true;
  }

  public static bool LoadImage(this Texture2D tex, byte[] data) => LoadImage(tex, data, false);

  /// <summary>A minimal JPEG (header with the size only); LoadImage reads the size back.</summary>
  public static byte[] EncodeToJPG(this Texture2D tex, int quality)
  {
    int w = tex.width, h = tex.height;
    return new byte[]
    {
      0xFF, 0xD8, 0xFF, 0xC0, 0x00, 0x11, 0x08, (byte)(h >> 8), (byte)h, (byte)(w >> 8), (byte)w,
      0x03, 0x01, 0x11, 0x00, 0x02, 0x11, 0x01, 0x03, 0x11, 0x01, 0xFF, 0xD9,
    };
  }

  public static byte[] EncodeToJPG(this Texture2D tex) => EncodeToJPG(tex, 75);
}

public static class ScreenCapture
{
  /// <summary>Nothing is drawn headless: a clear texture the size of the screen.</summary>
  public static Texture2D CaptureScreenshotAsTexture() =>
    new Texture2D(Screen.width, Screen.height, TextureFormat.RGBA32, false);
}

// Size of a PNG or JPEG from its header.
internal static class ImageSize
{
  public static bool TryRead(byte[] d, out int width, out int height)
  {
    width = height = 0;
    if (d.Length >= 24 && d[0] == 0x89 && d[1] == (byte)'P' && d[2] == (byte)'N' && d[3] == (byte)'G')
    {
      width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
      height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
      return width > 0 && height > 0;
    }
    if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
    {
      int i = 2;
      while (i + 9 < d.Length)
      {
        if (d[i] != 0xFF)
        {
          i++;
          continue;
        }
        byte marker = d[i + 1];
        if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
        {
          height = (d[i + 5] << 8) | d[i + 6];
          width = (d[i + 7] << 8) | d[i + 8];
          return width > 0 && height > 0;
        }
        int len = (d[i + 2] << 8) | d[i + 3];
        i += 2 + len;
      }
    }
    return false;
  }
}

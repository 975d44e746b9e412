// Stand-in for the Unity engine: textures (real JPEG via LibJpeg.NET), sprites, materials, renderers.
using System;
using System.IO;
using BitMiracle.LibJpeg;

namespace UnityEngine;

/// <summary>
/// Format and mip chain are ignored: every texture stores full RGBA Color values, unlike Unity,
/// which keeps the given format.
/// </summary>
public enum TextureFormat
{
    RGB24 = 3,
    RGBA32 = 4
}

/// <summary>Pixels row by row from the bottom row up, as in Unity.</summary>
public class Texture2D : Object
{
    private Color[] pixels;

    public int width { get; private set; }
    public int height { get; private set; }

    public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
    {
    }

    public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
    {
        this.width = width;
        this.height = height;
        pixels = new Color[width * height];
    }

    public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
    {
        Color[] block = new Color[blockWidth * blockHeight];
        for (int j = 0; j < blockHeight; j++)
        {
            Array.Copy(pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
        }
        return block;
    }

    public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
    {
        if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height || colors.Length < blockWidth * blockHeight)
        {
            Debug.LogError("SetPixels: block out of range or too few colours");
            return;
        }
        for (int j = 0; j < blockHeight; j++)
        {
            Array.Copy(colors, j * blockWidth, pixels, (y + j) * width + x, blockWidth);
        }
    }

    /// <summary>
    /// Does nothing here; Unity uploads the pixel changes to the GPU.
    /// </summary>
    public void Apply()
    {
    }

    private static byte ToByte(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);

    public byte[] EncodeToJPG(int quality = 75)
    {
        SampleRow[] rows = new SampleRow[height];
        for (int r = 0; r < height; r++)
        {
            // JPEG rows go down from the top; ours go up from the bottom.
            int y = height - 1 - r;
            byte[] row = new byte[width * 3];
            for (int x = 0; x < width; x++)
            {
                Color c = pixels[y * width + x];
                row[x * 3] = ToByte(c.r);
                row[x * 3 + 1] = ToByte(c.g);
                row[x * 3 + 2] = ToByte(c.b);
            }
            rows[r] = new SampleRow(row, width, 8, 3);
        }
        using MemoryStream ms = new MemoryStream();
        using (JpegImage image = new JpegImage(rows, Colorspace.RGB))
        {
            image.WriteJpeg(ms, new CompressionParameters { Quality = quality });
        }
        return ms.ToArray();
    }

    /// <summary>Decodes a JPEG and takes its size; false if it cannot be read.</summary>
    public bool LoadImage(byte[] data)
    {
        // Reads only JPEG here, while Unity's LoadImage also takes PNG.
        try
        {
            using JpegImage image = new JpegImage(new MemoryStream(data));
            int w = image.Width, h = image.Height, n = image.ComponentsPerSample;
            Color[] loaded = new Color[w * h];
            for (int r = 0; r < h; r++)
            {
                byte[] row = image.GetRow(r).ToBytes();
                int y = h - 1 - r;
                for (int x = 0; x < w; x++)
                {
                    int i = x * n;
                    float red = row[i] / 255f;
                    loaded[y * w + x] = n >= 3 ? new Color(red, row[i + 1] / 255f, row[i + 2] / 255f) : new Color(red, red, red);
                }
            }
            width = w;
            height = h;
            pixels = loaded;
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("LoadImage: " + e.Message);
            return false;
        }
    }
}

public class Sprite : Object
{
    public Texture2D texture { get; private set; }
    public Rect rect { get; private set; }

    /// <summary>
    /// The pivot is dropped here, unlike Unity, which keeps it on the sprite.
    /// </summary>
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
}

public static class ScreenCapture
{
    /// <summary>No renderer here: a Screen.width x Screen.height texture of plain grey.</summary>
    public static Texture2D CaptureScreenshotAsTexture()
    {
        Texture2D t = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        Color[] grey = new Color[t.width * t.height];
        Array.Fill(grey, new Color(0.5f, 0.5f, 0.5f));
        t.SetPixels(0, 0, t.width, t.height, grey);
        return t;
    }
}

public class Material : Object
{
}

public class Renderer : Component
{
    /// <summary>
    /// A plain field; Unity's material getter instead returns a renderer-owned copy.
    /// </summary>
    public Material material;
}

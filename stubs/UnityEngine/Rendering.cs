// Stand-in for the Unity engine (see UnityEngine.cs): what draws. Nothing is drawn: Camera.Render, Canvas and
// RenderTexture keep the values that the code sets; a Texture2D keeps real pixels (transparent black when new),
// ReadPixels copies the pixels of RenderTexture.active (blank, nothing being drawn) and EncodeToPNG writes a real PNG
// file (8-bit RGBA) of them. Screen is 1920 x 1080; Input has no touches.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum FilterMode
    {
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public int anisoLevel { get; set; } = 1;
    }

    /// <summary>
    /// An image with its pixels (row 0 at the bottom, as in Unity); nothing is drawn
    /// </summary>
    public class Texture2D : Texture
    {
        internal Color[] pixels;

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture2D: width and height cannot be negative");
            this.width = width;
            this.height = height;
            format = textureFormat;
            pixels = new Color[width * height];
            if (!HasAlpha)
            {
                for (int i = 0; i < pixels.Length; i++) pixels[i].a = 1f;
            }
        }

        public TextureFormat format { get; private set; }

        /// <summary>
        /// RGB24 keeps no alpha: its pixels read with alpha 1
        /// </summary>
        private bool HasAlpha
        {
            get { return format != TextureFormat.RGB24; }
        }

        private Color Stored(Color color)
        {
            if (!HasAlpha) color.a = 1f;
            return color;
        }

        /// <summary>
        /// The block's pixels row by row from its bottom; ArgumentException when it is not inside the texture
        /// </summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            return block;
        }

        /// <summary>
        /// Writes the block's pixels (row by row from its bottom); ArgumentException when it is not inside the
        /// texture or colors is too short
        /// </summary>
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null) throw new ArgumentNullException("colors");
            CheckBlock(x, y, blockWidth, blockHeight);
            if (colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("SetPixels: array size must be at least width*height");
            for (int row = 0; row < blockHeight; row++)
            {
                for (int column = 0; column < blockWidth; column++)
                    pixels[(y + row) * width + x + column] = Stored(colors[row * blockWidth + column]);
            }
        }

        private void CheckBlock(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width || y + blockHeight > height)
                throw new ArgumentException("Texture rectangle is out of bounds (" + x + " + " + blockWidth + " > " + width + " or " + y + " + " + blockHeight + " > " + height + ")");
        }

        /// <summary>
        /// Copies the pixels of source in RenderTexture.active (the screen when none), all transparent black since
        /// nothing is drawn, to (destX, destY); what falls outside either side is left out
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            RenderTexture target = RenderTexture.active;
            int sourceWidth = target != null ? target.width : Screen.width;
            int sourceHeight = target != null ? target.height : Screen.height;
            int x0 = (int)source.x, y0 = (int)source.y;
            int w = (int)source.width, h = (int)source.height;
            for (int row = 0; row < h; row++)
            {
                int sy = y0 + row, dy = destY + row;
                if (sy < 0 || sy >= sourceHeight || dy < 0 || dy >= height) continue;
                for (int column = 0; column < w; column++)
                {
                    int sx = x0 + column, dx = destX + column;
                    if (sx < 0 || sx >= sourceWidth || dx < 0 || dx >= width) continue;
                    pixels[dy * width + dx] = Stored(Color.clear);
                }
            }
        }

        /// <summary>
        /// The texture as a PNG file: 8-bit RGBA, not interlaced, top row first; empty for a texture of no pixels
        /// </summary>
        public byte[] EncodeToPNG()
        {
            if (width == 0 || height == 0) return new byte[0];
            byte[] raw = new byte[(width * 4 + 1) * height];
            int offset = 0;
            for (int y = height - 1; y >= 0; y--)
            {
                raw[offset++] = 0; // filter: none
                for (int x = 0; x < width; x++)
                {
                    Color32 color = pixels[y * width + x];
                    raw[offset++] = color.r;
                    raw[offset++] = color.g;
                    raw[offset++] = color.b;
                    raw[offset++] = color.a;
                }
            }
            byte[] compressed;
            using (MemoryStream stream = new MemoryStream())
            {
                using (ZLibStream zlib = new ZLibStream(stream, CompressionLevel.Optimal, true))
                    zlib.Write(raw, 0, raw.Length);
                compressed = stream.ToArray();
            }
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;  // bit depth
            header[9] = 6;  // colour type: RGBA
            header[10] = 0; // compression: deflate
            header[11] = 0; // filter method
            header[12] = 0; // no interlace
            using (MemoryStream png = new MemoryStream())
            {
                png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                WriteChunk(png, "IHDR", header);
                WriteChunk(png, "IDAT", compressed);
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] length = new byte[4];
            WriteBigEndian(length, 0, (uint)data.Length);
            stream.Write(length, 0, 4);
            byte[] typeAndData = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) typeAndData[i] = (byte)type[i];
            Array.Copy(data, 0, typeAndData, 4, data.Length);
            stream.Write(typeAndData, 0, typeAndData.Length);
            byte[] crc = new byte[4];
            WriteBigEndian(crc, 0, Crc32(typeAndData));
            stream.Write(crc, 0, 4);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint[] crcTable;

        private static uint Crc32(byte[] data)
        {
            if (crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in data)
                crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }

        /// <summary>
        /// A blank texture of the size that a PNG file's header gives
        /// </summary>
        internal static Texture2D FromPng(byte[] png)
        {
            // IHDR: width and height, big-endian, at bytes 16 and 20
            return new Texture2D(png.Length >= 24 ? (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19] : 0,
                png.Length >= 24 ? (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23] : 0);
        }
    }

    /// <summary>
    /// A texture that a camera renders into; its pixels stay blank (transparent black), nothing being drawn
    /// </summary>
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        /// <summary>
        /// The render texture that ReadPixels reads (null: the screen)
        /// </summary>
        public static RenderTexture active { get; set; }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool useMipMap { get; set; }
        public int antiAliasing { get; set; } = 1;
    }

    /// <summary>
    /// A picture of a texture (an icon); the code tells sprites apart by name
    /// </summary>
    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    /// <summary>
    /// A camera of the scene; Render draws nothing
    /// </summary>
    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled camera of an active object tagged "MainCamera", else the first enabled camera of an
        /// active object; null if none
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Object found in SceneGraph.FindObjects(typeof(Camera), false))
                {
                    Camera camera = (Camera)found;
                    if (!camera.enabled) continue;
                    if (camera.gameObject.tag == "MainCamera") return camera;
                    if (first == null) first = camera;
                }
                return first;
            }
        }

        public RenderTexture targetTexture { get; set; }

        /// <summary>
        /// Nothing is drawn
        /// </summary>
        public void Render()
        {
        }
    }

    /// <summary>
    /// The root of a UI; it keeps its render mode, camera and scale factor
    /// </summary>
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1f;

        /// <summary>
        /// No Canvas above it
        /// </summary>
        public bool isRootCanvas
        {
            get
            {
                Transform parent = transform != null ? transform.parent : null;
                return (object)parent == null || parent.gameObject.GetComponentInParent<Canvas>(true) == null;
            }
        }

        /// <summary>
        /// Rebuilds the geometry of the graphics marked dirty on the active canvases (their OnPopulateMesh runs)
        /// </summary>
        public static void ForceUpdateCanvases()
        {
            UI.Graphic.RebuildDirtyGraphics();
        }
    }

    /// <summary>
    /// Vertices, colours, uvs and triangles
    /// </summary>
    public sealed class Mesh : Object
    {
        public Mesh()
        {
            Clear();
        }

        public Vector3[] vertices { get; set; }
        public Color[] colors { get; set; }
        public Vector2[] uv { get; set; }
        public int[] triangles { get; set; }

        public void Clear()
        {
            vertices = new Vector3[0];
            colors = new Color[0];
            uv = new Vector2[0];
            triangles = new int[0];
        }
    }

    /// <summary>
    /// A vertex of UI geometry
    /// </summary>
    public struct UIVertex
    {
        public Vector3 position;
    }

    public static class Screen
    {
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
    }

    /// <summary>
    /// A finger on the screen
    /// </summary>
    public struct Touch
    {
        public Vector2 position { get; }
        public Vector2 deltaPosition { get; }
        public int tapCount { get; }
        public TouchPhase phase { get; }
    }

    /// <summary>
    /// The input devices: no touch (nothing is pressed here)
    /// </summary>
    public static class Input
    {
        public static int touchCount
        {
            get { return 0; }
        }

        /// <summary>
        /// ArgumentException: there is no touch
        /// </summary>
        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }
    }
}

// Stand-in for Unity's built-in components and assets the scripts use: Animator (parameters, and
// animation events the start registers per trigger), AudioSource/AudioClip (the audio device
// prints what it plays), 2D colliders and Rigidbody2D, Camera (orthographic maths), renderers,
// materials, textures with real pixels and PNG encoding, sprites, Graphics.Blit, ScreenCapture
// (the renderer is a stand-in: it fills the picture with the camera's background colour), Canvas.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private readonly List<(string trigger, float time, string method)> _events = new List<(string, float, string)>();

        // The start registers a clip's animation events: after SetTrigger(trigger), method is sent after time.
        public void AddEvent(string trigger, float time, string method) => _events.Add((trigger, time, method));

        /// <summary>
        /// Unity plays the controller's animation states, whereas here a trigger only stores a flag
        /// and queues the events registered by AddEvent.
        /// </summary>
        public void SetTrigger(string name)
        {
            _parameters[name] = true;

            foreach (var e in _events.Where(x => x.trigger == name))
            {
                Engine.AnimationEvents.Add((this, e.method, Time.TimeD + e.time));
            }
        }

        public void ResetTrigger(string name) => _parameters[name] = false;
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetInteger(string name, int value) => _parameters[name] = value;
        public void SetFloat(string name, float value) => _parameters[name] = value;
        public float GetFloat(string name) => _parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;

        /// <summary>
        /// Any layer index is accepted here and kept as a parameter named Layer plus the index;
        /// Unity's Animator needs the layer to exist in its controller.
        /// </summary>
        public void SetLayerWeight(int layerIndex, float weight) => _parameters["Layer" + layerIndex] = weight;
        public float GetLayerWeight(int layerIndex) => GetFloat("Layer" + layerIndex);
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        public void Play()
        {
            Console.WriteLine($"Audio: play {(clip == null ? "nothing" : clip.name)}{(loop ? " (loop)" : "")} at volume {volume:0.##}");
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            Console.WriteLine($"Audio: play {(oneShot == null ? "nothing" : oneShot.name)} at volume {volume * volumeScale:0.##}");
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        internal bool Overlaps(Collider2D other)
        {
            Bounds a = bounds, b = other.bounds;
            return a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y;
        }

        public bool OverlapPoint(Vector2 point) => bounds.Contains(point);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                // Rotation is ignored here, so the box stays axis-aligned, whereas Unity's bounds
                // enclose the rotated box.
                var scale = transform.lossyScale;
                var center = transform.position + new Vector3(offset.x * scale.x, offset.y * scale.y, 0f);
                return new Bounds(center, new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0f));
            }
        }
    }

    // Moves by its velocity; no gravity or forces.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public RenderTexture targetTexture;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(x => x.enabled && x.CompareTag("MainCamera"));

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        /// <summary>
        /// Always maps as an unrotated orthographic camera, even when orthographic is false, where
        /// Unity would use the perspective projection.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var center = transform.position;
            return new Vector3(center.x + (position.x * 2f - 1f) * orthographicSize * aspect, center.y + (position.y * 2f - 1f) * orthographicSize, center.z + position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));

        internal Bounds View => new Bounds(transform.position, new Vector3(2f * orthographicSize * aspect, 2f * orthographicSize, 0f));

        // The renderer stand-in: the picture is the camera's background colour.
        public void Render()
        {
            targetTexture?.Fill(backgroundColor);
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a shader here, whereas Unity returns null for a name with no shader.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
    }

    public class Renderer : Component
    {
        internal bool Enabled = true;
        public bool enabled { get => Enabled; set => Enabled = value; }
        public Material sharedMaterial;
        /// <summary>
        /// Returns the shared material itself, whereas Unity's material gives this renderer its own
        /// copy, so a change here reaches every renderer that shares it.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public bool isVisible
        {
            get
            {
                var camera = Camera.main;
                // Only the main camera's view rectangle is tested here, whereas Unity counts a
                // renderer as visible to any camera.
                return Enabled && gameObject.activeInHierarchy && camera != null && bounds.size != Vector3.zero && bounds.Intersects(camera.View);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
        public SpriteMaskInteraction maskInteraction;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }

                var scale = transform.lossyScale;
                var size = sprite.bounds.size;
                return new Bounds(transform.position + Vector3.Scale(sprite.bounds.center, scale), new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0f));
            }
        }
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite;
    }

    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }
    public enum RenderTextureReadWrite { Default, Linear, sRGB }

    public class Texture : Object
    {
        internal Color[] Pixels;
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }

        protected void Allocate(int w, int h, Color fill)
        {
            width = w;
            height = h;
            Pixels = Enumerable.Repeat(fill, w * h).ToArray();
        }

        internal void Fill(Color color) => Array.Fill(Pixels, color);

        public Hash128 imageContentsHash
        {
            get
            {
                var bytes = new byte[Pixels.Length * 4 + 8];
                BitConverter.GetBytes(width).CopyTo(bytes, 0);
                BitConverter.GetBytes(height).CopyTo(bytes, 4);

                for (var i = 0; i < Pixels.Length; i++)
                {
                    Color32 c = Pixels[i];
                    bytes[8 + i * 4] = c.r;
                    bytes[9 + i * 4] = c.g;
                    bytes[10 + i * 4] = c.b;
                    bytes[11 + i * 4] = c.a;
                }

                return Hash128.Compute(bytes);
            }
        }
    }

    public class Texture2D : Texture
    {
        // A new texture is Unity's grey until it is written.
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            // Format and mipChain are ignored, so every texture keeps full RGBA colours.
            Allocate(width, height, new Color(0.804f, 0.804f, 0.804f, 0.804f));
        }


        /// <summary>
        /// Out-of-range coordinates are always clamped here, whereas Unity clamps or repeats them
        /// by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                Pixels[y * width + x] = color;
            }
        }

        public Color[] GetPixels() => (Color[])Pixels.Clone();

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var result = new Color[blockWidth * blockHeight];

            for (var j = 0; j < blockHeight; j++)
            {
                for (var i = 0; i < blockWidth; i++)
                {
                    result[j * blockWidth + i] = GetPixel(x + i, y + j);
                }
            }

            return result;
        }

        public void SetPixels(Color[] colors) => SetPixels(0, 0, width, height, colors);

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors.Length < blockWidth * blockHeight)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }

            for (var j = 0; j < blockHeight; j++)
            {
                for (var i = 0; i < blockWidth; i++)
                {
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
                }
            }
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            var active = RenderTexture.active;
            var from = active == null ? ScreenCapture.Screen() : active;

            for (var j = 0; j < (int)source.height; j++)
            {
                for (var i = 0; i < (int)source.width; i++)
                {
                    var sx = (int)source.x + i;
                    var sy = (int)source.y + j;

                    if (sx < from.width && sy < from.height)
                    {
                        SetPixel(destX + i, destY + j, from.Pixels[sy * from.width + sx]);
                    }
                }
            }
        }

        /// <summary>
        /// Pixels are read and written directly here, so Apply has nothing to upload, unlike Unity,
        /// which copies changes to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        // A real PNG: 8-bit RGBA, rows from the top (Unity keeps the bottom row first).
        public byte[] EncodeToPNG()
        {
            var raw = new byte[(width * 4 + 1) * height];

            for (var y = 0; y < height; y++)
            {
                var row = (height - 1 - y) * width;
                var offset = y * (width * 4 + 1);

                for (var x = 0; x < width; x++)
                {
                    Color32 c = Pixels[row + x];
                    raw[offset + 1 + x * 4] = c.r;
                    raw[offset + 2 + x * 4] = c.g;
                    raw[offset + 3 + x * 4] = c.b;
                    raw[offset + 4 + x * 4] = c.a;
                }
            }

            using var output = new MemoryStream();
            output.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(width).CopyTo(header, 0);
            BigEndian(height).CopyTo(header, 4);
            header[8] = 8;
            header[9] = 6;
            Chunk(output, "IHDR", header);

            using (var compressed = new MemoryStream())
            {
                using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
                {
                    zlib.Write(raw);
                }

                Chunk(output, "IDAT", compressed.ToArray());
            }

            Chunk(output, "IEND", new byte[0]);
            return output.ToArray();
        }

        private static byte[] BigEndian(int value) => new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };

        private static void Chunk(Stream output, string type, byte[] data)
        {
            var typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
            output.Write(BigEndian(data.Length));
            output.Write(typeBytes);
            output.Write(data);
            output.Write(BigEndian((int)Crc(typeBytes.Concat(data).ToArray())));
        }

        private static uint Crc(byte[] data)
        {
            var crc = 0xFFFFFFFFu;

            foreach (var b in data)
            {
                crc ^= b;

                for (var k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                }
            }

            return crc ^ 0xFFFFFFFFu;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth)
        {
            Allocate(width, height, Color.clear);
        }

        /// <summary>
        /// Always makes a new texture and ignores format and readWrite. Unity reuses pooled
        /// textures, and its ReleaseTemporary returns them to the pool instead of destroying them.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite) => new RenderTexture(width, height, depthBuffer);

        public static void ReleaseTemporary(RenderTexture temp) => Object.Destroy(temp);
    }

    public static class Graphics
    {
        // Copies the source's pixels into the destination (nearest pixel when the sizes differ).
        public static void Blit(Texture source, RenderTexture dest)
        {
            for (var y = 0; y < dest.height; y++)
            {
                for (var x = 0; x < dest.width; x++)
                {
                    dest.Pixels[y * dest.width + x] = source.Pixels[(y * source.height / dest.height) * source.width + x * source.width / dest.width];
                }
            }
        }
    }

    public static class ScreenCapture
    {
        internal static RenderTexture Screen()
        {
            var screen = new RenderTexture(UnityEngine.Screen.width, UnityEngine.Screen.height, 24);
            var camera = Camera.main;
            screen.Fill(camera != null ? camera.backgroundColor : Color.black);
            return screen;
        }

        /// <summary>
        /// The file is written at once here, whereas Unity writes it after the current frame has
        /// rendered.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            var screen = Screen();
            var size = Math.Max(1, superSize);
            var texture = new Texture2D(screen.width * size, screen.height * size);
            var resized = new RenderTexture(texture.width, texture.height, 0);
            Graphics.Blit(screen, resized);
            RenderTexture.active = resized;
            texture.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0, 0);
            RenderTexture.active = null;
            File.WriteAllBytes(filename, texture.EncodeToPNG());
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 textureRectOffset => Vector2.zero;
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public Bounds bounds => new Bounds(
            new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f),
            new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));

        // pivot is given normalized, as Unity's Sprite.Create takes it; the property is in pixels.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture.name };
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}

// Stand-in for the Unity engine's cameras, renderers, textures, particles, audio and immediate-mode GUI.
// Nothing is drawn: these hold their data; a texture's PNG is a valid blank image; an AudioSource plays for
// its clip's length; OnGUI labels and buttons are recorded for the host's screen print.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;

        public static Camera main => Engine.Objects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public float aspect => Screen.width * rect.width / (Screen.height * rect.height);
        /// <summary>
        /// Draws nothing, unlike Unity, which renders the camera's view into targetTexture or the
        /// screen.
        /// </summary>
        public void Render() { }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Every camera maps as orthographic here, with no perspective or field of view, unlike
            // Unity, where a perspective camera projects through its frustum.
            float unit = orthographicSize / (Screen.height * rect.height / 2f);
            Vector3 local = new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Copies nothing, so the texture stays blank, unlike Unity, which reads pixels from the
        /// active render target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>A valid PNG of this texture's pixels, all transparent: nothing is rendered.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++) { raw.WriteByte(0); raw.Write(new byte[width * 4], 0, width * 4); }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new List<byte>();
            header.AddRange(BigEndian(width)); header.AddRange(BigEndian(height)); header.AddRange(new byte[] { 8, 6, 0, 0, 0 });
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(BigEndian(data.Length), 0, 4);
            s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            s.Write(BigEndian((int)~crc), 0, 4);
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Keeps neither the texture, the rect nor the pivot, unlike Unity, whose sprite shows that
        /// part of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public class Mesh : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// A plain shared field, unlike Unity, where reading material makes a copy for this
        /// renderer.
        /// </summary>
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public void SetPositions(Vector3[] points) => Array.Copy(points, positions, Math.Min(points.Length, positions.Length));
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem system;
            public float duration { get => system.duration; set => system.duration = value; }
        }

        public float duration = 1f;

        public MainModule main => new MainModule { system = this };
        /// <summary>
        /// Emits nothing, unlike Unity, which starts the system's particles.
        /// </summary>
        public void Play() { }
    }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    /// <summary>Plays from Play until Stop or, unless looping, until its clip's length has passed.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1f;
        public float pitch = 1f;
        [NonSerialized] float startedAt = -1f;

        public bool isPlaying => startedAt >= 0f && clip != null &&
            (loop || Time.unscaledTime - startedAt < clip.length / Math.Max(Math.Abs(pitch), 0.01f));
        public void Play() => startedAt = Time.unscaledTime;
        public void Stop() => startedAt = -1f;
    }

    public enum TextAnchor { UpperCenter }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>Records what OnGUI draws; a button returns true once when the host clicks its text.</summary>
    public static class GUI
    {
        internal static List<string> Labels = new List<string>(), Buttons = new List<string>();
        internal static List<string> Drawing = new List<string>(), Pressing = new List<string>();
        internal static string Clicked;

        public static void Label(Rect position, string text, GUIStyle style) => Drawing.Add(text);
        public static bool Button(Rect position, string text) => Button(position, text, null);
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Pressing.Add(text);
            if (Clicked != text) return false;
            Clicked = null;
            return true;
        }

        internal static void BeginFrame() { Drawing = new List<string>(); Pressing = new List<string>(); }
        internal static void EndFrame() { Labels = Drawing; Buttons = Pressing; Clicked = null; }
    }
}

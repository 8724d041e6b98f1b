// Stand-in for the Unity engine's cameras, renderers, textures, animation and audio. Nothing is
// drawn or heard; each keeps what it is handed so it can be read back.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, orthographicSize = 5, nearClipPlane = 0.3f, farClipPlane = 1000;
        public bool orthographic;
        public Rect rect = new Rect(0, 0, 1, 1);
        public Color backgroundColor;
        [NonSerialized] internal RenderTexture source = new RenderTexture(1, 1, 0), destination = new RenderTexture(1, 1, 0);
        // The material its image effects last handed the renderer.
        public Material imageEffect => destination.blitMaterial;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
        public int pixelWidth => (int)(rect.width * Screen.width);
        public int pixelHeight => (int)(rect.height * Screen.height);
        float aspect => (float)pixelWidth / pixelHeight;
        float tan => Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);

        public Ray ScreenPointToRay(Vector3 p)
        {
            float nx = (p.x - rect.x * Screen.width) / pixelWidth * 2 - 1, ny = (p.y - rect.y * Screen.height) / pixelHeight * 2 - 1;
            if (orthographic)
                return new Ray(transform.TransformPoint(new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, nearClipPlane)), transform.forward);
            var d = transform.rotation * new Vector3(nx * tan * aspect, ny * tan, 1);
            return new Ray(transform.position + d * nearClipPlane, d);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float sx = orthographic ? orthographicSize * aspect : l.z * tan * aspect, sy = orthographic ? orthographicSize : l.z * tan;
            return new Vector3((l.x / sx + 1) / 2 * pixelWidth + rect.x * Screen.width, (l.y / sy + 1) / 2 * pixelHeight + rect.y * Screen.height, l.z);
        }
    }

    public class Renderer : Component
    {
        bool _enabled = true;
        public bool enabled { get => _enabled; set => _enabled = value; }
        public Material material;
        /// <summary>
        /// Unlike Unity, where this is true only while some camera sees the renderer, this stub
        /// ignores cameras.
        /// </summary>
        public bool isVisible => _enabled && gameObject.activeInHierarchy;
        /// <summary>
        /// These bounds are a box at the transform's position with the size of its lossy scale.
        /// Unity gives the mesh's world-space bounds.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Material(string name) { this.name = name; }
        public void SetTexture(string name, Texture value) => properties[name] = value;
        public void SetFloat(string name, float value) => properties[name] = value;
        public override string ToString() =>
            name + " (Material" + string.Concat(properties.Select(p => ", " + p.Key + " " + (p.Value is float f ? f.ToString(System.Globalization.CultureInfo.InvariantCulture) : p.Value))) + ")";
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class RenderTexture : Texture
    {
        // The material of the last Graphics.Blit into it.
        public Material blitMaterial;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public enum TextureFormat { ARGB32 }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        /// <summary>
        /// An index outside the texture throws here, whereas Unity clamps or wraps it by the
        /// texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[y * width + x];
        public void SetPixel(int x, int y, Color c) => pixels[y * width + x] = c;
        public void Apply() { }

        // The stand-in screen is blank: opaque black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height && y + destY < height; y++)
                for (int x = 0; x < (int)source.width && x + destX < width; x++)
                    SetPixel(x + destX, y + destY, new Color(0, 0, 0, 1));
        }

        // A real PNG: 8-bit RGBA rows, top row first.
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    var c = GetPixel(x, y);
                    foreach (var v in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Math.Round(Mathf.Clamp(v, 0, 1) * 255));
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)width);
            BigEndian(ihdr, 4, (uint)height);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[4];
            BigEndian(head, 0, (uint)data.Length);
            s.Write(head);
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BigEndian(head, 0, ~crc);
            s.Write(head);
        }
    }

    public class Sprite : Object { }

    public static class Graphics
    {
        /// <summary>
        /// No pixels are copied in this stub, unlike Unity, which renders the source into dest
        /// through the material.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) => dest.blitMaterial = mat;
    }

    public static class Gizmos
    {
        public static Color color;
        // The lines handed over in the last frame.
        public static readonly List<(Vector3 from, Vector3 to, Color color)> lines = new List<(Vector3, Vector3, Color)>();
        public static void DrawLine(Vector3 from, Vector3 to) => lines.Add((from, to, color));
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Animation : Behaviour { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string playing;
        public void Play(string stateName) => playing = stateName;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        /// <summary>
        /// A trigger stays true here until something overwrites it. Unity resets it once a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        // Every clip started, in order.
        public readonly List<AudioClip> played = new List<AudioClip>();
        /// <summary>
        /// isPlaying stays true until Stop, since no clip ever finishes in this stub.
        /// </summary>
        public void Play() { isPlaying = true; played.Add(clip); }
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
        public void Stop() => isPlaying = false;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    public class Canvas : Behaviour { }
}

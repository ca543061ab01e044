// Stand-in for UnityEngine's rendering types: renderers, materials, meshes, textures and sprites hold their settings; nothing is drawn.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material instance;
        [field: SerializeField] public bool enabled { get; set; } = true;
        /// <summary>This renderer's own material, made on first use.</summary>
        public Material material => instance ??= new Material();
        /// <summary>No meshes are measured: a renderer covers the unit box of its transform (position and lossy scale).</summary>
        public virtual Bounds bounds => new(transform.position, transform.lossyScale);
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        [field: SerializeField] public Mesh sharedMesh { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        /// <summary>The sprite's rect in world units (pixels / pixelsPerUnit), scaled by the transform and placed by the pivot; empty without a sprite.</summary>
        public override Bounds bounds
        {
            get
            {
                if (!sprite) return new(transform.position, Vector3.zero);
                var size = Vector3.Scale(new Vector3(sprite.rect.width, sprite.rect.height) / sprite.pixelsPerUnit, transform.lossyScale);
                var offset = new Vector2(0.5f, 0.5f) - sprite.normalizedPivot;
                return new(transform.position + Vector3.Scale(size, offset), size);
            }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, object> properties = new();
        internal Material() { }

        public Color color { get => properties.TryGetValue(Shader.PropertyToID("_Color"), out var c) ? (Color)c : Color.white; set => properties[Shader.PropertyToID("_Color")] = value; }
        public Texture mainTexture { get => properties.GetValueOrDefault(Shader.PropertyToID("_MainTex")) as Texture; set => SetTexture("_MainTex", value); }
        public void SetTexture(string name, Texture value) => properties[Shader.PropertyToID(name)] = value;
        public void SetFloat(int nameID, float value) => properties[nameID] = value;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new();

        /// <summary>Ids are handed out in order of first use, one per name.</summary>
        public static int PropertyToID(string name)
        {
            lock (ids) return ids.TryGetValue(name, out var id) ? id : ids[name] = ids.Count + 1;
        }
        // Global shader keywords change nothing, as nothing is drawn.
        public static void EnableKeyword(string keyword) { }
        public static void DisableKeyword(string keyword) { }
    }

    /// <summary>Arrays go in and out as copies, as in Unity.</summary>
    public class Mesh : Object
    {
        int[] tris = new int[0];
        Vector3[] verts = new Vector3[0], norms = new Vector3[0];
        public int[] triangles { get => (int[])tris.Clone(); set => tris = (int[])value.Clone(); }
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
        public Vector3[] normals { get => (Vector3[])norms.Clone(); set => norms = (Vector3[])value.Clone(); }
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh meshValue;
        public Mesh mesh => meshValue ??= new Mesh();
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    /// <summary>A texture of a size, without pixels: every pixel is black.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY) { }

        /// <summary>A real PNG file of the texture's size, all black.</summary>
        public byte[] EncodeToPNG()
        {
            var file = new MemoryStream();
            file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8; // bits per channel; colour type 2 (RGB) follows
            header[9] = 2;
            WriteChunk(file, "IHDR", header);
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) z.Write(row);
            }
            WriteChunk(file, "IDAT", pixels.ToArray());
            WriteChunk(file, "IEND", new byte[0]);
            return file.ToArray();
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var chunk = new byte[data.Length + 12];
            BinaryPrimitives.WriteInt32BigEndian(chunk, data.Length);
            for (int i = 0; i < 4; i++) chunk[4 + i] = (byte)type[i];
            data.CopyTo(chunk, 8);
            uint crc = ~0u;
            for (int i = 4; i < chunk.Length - 4; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1)));
            }
            BinaryPrimitives.WriteUInt32BigEndian(chunk.AsSpan(chunk.Length - 4), ~crc);
            s.Write(chunk);
        }

        /// <summary>Takes the size of a PNG file; false (texture unchanged) for other data.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || BinaryPrimitives.ReadUInt64BigEndian(data) != 0x89504E470D0A1A0A) return false;
            width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public void Release() { }
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        internal Vector2 normalizedPivot = new(0.5f, 0.5f);

        /// <summary>pivot is relative to the rect (0..1), as in Unity.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new() { rect = rect, normalizedPivot = pivot, pixelsPerUnit = pixelsPerUnit };
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera, in an active object, tagged "MainCamera"; null if none.</summary>
        public static Camera main => Array.Find(FindObjectsOfType<Camera>(), c => c.CompareTag("MainCamera"));

        public float fieldOfView { get; } = 60f;
        [field: SerializeField] public bool orthographic { get; set; }
        public float orthographicSize { get; } = 5f;
        [field: SerializeField] public float nearClipPlane { get; set; } = 0.3f;
        [field: SerializeField] public int cullingMask { get; set; } = -1;
        [field: SerializeField] public RenderTexture targetTexture { get; set; }
        float pixelWidth => targetTexture ? targetTexture.width : Screen.width;
        float pixelHeight => targetTexture ? targetTexture.height : Screen.height;
        public float aspect => pixelWidth / pixelHeight;

        public void Render() { }

        // Screen points are pixels from the bottom left with z the distance along the view; a pinhole (or orthographic) camera at the transform, scale ignored.
        float HalfHeight(float depth) => orthographic ? orthographicSize : depth * MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            var local = new Vector3((position.x / pixelWidth * 2 - 1) * h * aspect, (position.y / pixelHeight * 2 - 1) * h, position.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(local.z);
            return new Vector3((local.x / (h * aspect) + 1) / 2 * pixelWidth, (local.y / h + 1) / 2 * pixelHeight, local.z);
        }
    }

    public static class Gizmos
    {
        // Nothing is drawn.
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    [Serializable]
    public struct LayerMask
    {
        [SerializeField] int m_Mask;

        // Unity's built-in layers plus the character layers the game names (Opsive's LayerManager numbers).
        static readonly Dictionary<string, int> layers = new() { ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5, ["SubCharacter"] = 30, ["Character"] = 31 };

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new() { m_Mask = mask };
        /// <summary>The mask of the named layers; unknown names add nothing.</summary>
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) if (layers.TryGetValue(n, out var l)) mask |= 1 << l;
            return mask;
        }
    }
}

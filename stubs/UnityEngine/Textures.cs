// Stand-in for Unity's textures, sprites, render textures, materials, shaders and meshes: plain state in memory, real pixels and PNG encoding, no GPU.
using System;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, RGBAHalf = 17, RGBAFloat = 20, BGRA32 = 14 }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf, Shadowmap, RGB565, ARGB4444, ARGB1555, Default, ARGBFloat = 11 }

	public class Texture : Object
	{
		protected int m_Width, m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public int anisoLevel { get; set; } = 1;
	}

	/// <summary>Pixels are kept as a Color array, row 0 at the bottom as in Unity.</summary>
	public class Texture2D : Texture
	{
		Color[] m_Pixels;
		public TextureFormat format { get; private set; }
		public int mipmapCount { get; private set; } = 1;

		Texture2D() : this(64, 64) { } // blank placeholder for Resources.Load
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			m_Width = Math.Max(0, width); m_Height = Math.Max(0, height); this.format = format;
			m_Pixels = new Color[m_Width * m_Height];
			// A new texture in Unity is not blank-transparent but filled; white is a plain neutral choice.
			for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.white;
		}
		public override int width { get { return m_Width; } set { } }
		public override int height { get { return m_Height; } set { } }

		static Texture2D s_White, s_Black;
		public static Texture2D whiteTexture => s_White ?? (s_White = Filled(Color.white, "UnityWhite"));
		public static Texture2D blackTexture => s_Black ?? (s_Black = Filled(new Color(0, 0, 0, 0), "UnityBlack"));
		static Texture2D Filled(Color c, string n) { var t = new Texture2D(4, 4) { name = n }; for (int i = 0; i < 16; i++) t.m_Pixels[i] = c; return t; }

		bool HasAlpha => format != TextureFormat.RGB24 && format != TextureFormat.RGB565;
		Color Store(Color c) { if (!HasAlpha) c.a = 1f; return c; }
		int Index(int x, int y)
		{
			if (m_Width == 0 || m_Height == 0) return -1;
			if (wrapMode == TextureWrapMode.Clamp) { x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1); }
			else { x = ((x % m_Width) + m_Width) % m_Width; y = ((y % m_Height) + m_Height) % m_Height; }
			return y * m_Width + x;
		}

		public Color GetPixel(int x, int y) { int i = Index(x, y); return i < 0 ? Color.clear : m_Pixels[i]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = Store(color); }
		/// <summary>
		/// This takes the nearest lower pixel with no blending; Unity interpolates between the four
		/// surrounding pixels.
		/// </summary>
		public Color GetPixelBilinear(float u, float v) => GetPixel((int)(u * m_Width), (int)(v * m_Height));

		public Color[] GetPixels() => GetPixels(0, 0, m_Width, m_Height);
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
			return r;
		}
		public void SetPixels(Color[] colors) => SetPixels(0, 0, m_Width, m_Height, colors);
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}
		public Color32[] GetPixels32() => Array.ConvertAll(GetPixels(), c => (Color32)c);
		public void SetPixels32(Color32[] colors) => SetPixels32(0, 0, m_Width, m_Height, colors);
		public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors) =>
			SetPixels(x, y, blockWidth, blockHeight, Array.ConvertAll(colors, c => (Color)c));

		/// <summary>Reads from the screen; nothing is rendered here, so the screen is black (transparent where the format has alpha).</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++) SetPixel(destX + i, destY + j, new Color(0, 0, 0, 0));
		}
		public void Apply() { }
		/// <summary>
		/// Both arguments are ignored, so the pixels stay readable after makeNoLongerReadable is
		/// true; Unity would then refuse further pixel reads.
		/// </summary>
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
		public bool Resize(int width, int height)
		{
			m_Width = width; m_Height = height; m_Pixels = new Color[width * height];
			return true;
		}

		/// <summary>A real PNG: 8-bit RGBA, rows from the top, zlib-compressed.</summary>
		public byte[] EncodeToPNG()
		{
			// Every format is written as RGBA here, with alpha 1 for formats that Store keeps
			// opaque; Unity writes a PNG without an alpha channel for RGB24 textures.
			var raw = new MemoryStream();
			for (int y = m_Height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_Width; x++)
				{
					Color32 c = m_Pixels[y * m_Width + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
				}
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13];
			BE(ihdr, 0, (uint)m_Width); BE(ihdr, 4, (uint)m_Height);
			ihdr[8] = 8; ihdr[9] = 6; // 8 bits, RGBA
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BE(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			BE(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8); s.Write(data, 0, data.Length);
			uint crc = Crc(Crc(0xFFFFFFFFu, head, 4, 4), data, 0, data.Length) ^ 0xFFFFFFFFu;
			var c = new byte[4]; BE(c, 0, crc); s.Write(c, 0, 4);
		}
		static uint[] s_CrcTable;
		static uint Crc(uint crc, byte[] b, int off, int len)
		{
			if (s_CrcTable == null)
			{
				var t = new uint[256];
				for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; t[n] = c; }
				s_CrcTable = t;
			}
			for (int i = off; i < off + len; i++) crc = s_CrcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
			return crc;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		bool m_Created;
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { m_Width = width; m_Height = height; this.depth = depth; this.format = format; }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default) =>
			new RenderTexture(width, height, depthBuffer, format) { name = "TempBuffer" };
		public static void ReleaseTemporary(RenderTexture temp) { if (temp != null) temp.m_Created = false; }
		public bool Create() { m_Created = true; return true; }
		public void Release() { m_Created = false; }
		public bool IsCreated() => m_Created;
		public void DiscardContents() { }
	}

	public class Sprite : Object
	{
		Texture2D m_Texture;
		public Sprite() { rect = new Rect(0, 0, 64, 64); pivot = new Vector2(32, 32); pixelsPerUnit = 100f; }
		/// <summary>rect is in texture pixels; pivot is given 0..1 and kept in pixels, as Unity reports it.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { m_Texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = "" };
		}
		public Rect rect { get; private set; }
		public Rect textureRect => rect;
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
		/// <summary>A placeholder sprite made without a texture gets a blank one of its own size.</summary>
		public Texture2D texture
		{
			get { return m_Texture ?? (m_Texture = new Texture2D(Math.Max(1, (int)rect.width), Math.Max(1, (int)rect.height)) { name = name }); }
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// A shader of any name is returned, and it always reports itself as supported; Unity
		/// returns null when no shader has that name.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
		public bool isSupported => true;
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Shader shader { get; set; }
		Material() : this((Shader)null) { } // blank placeholder for Resources.Load
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name;
			foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value;
		}
		T Get<T>(string n, T def) { object v; return m_Props.TryGetValue(n, out v) && v is T t ? t : def; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		/// <summary>
		/// Only properties set through this material count here; Unity reports every property that
		/// the shader defines.
		/// </summary>
		public bool HasProperty(string n) => m_Props.ContainsKey(n);
		public void SetFloat(string n, float v) => m_Props[n] = v;
		public float GetFloat(string n) => Get(n, 0f);
		public void SetInt(string n, int v) => m_Props[n] = (float)v;
		public int GetInt(string n) => (int)Get(n, 0f);
		public void SetColor(string n, Color v) => m_Props[n] = v;
		public Color GetColor(string n) => Get(n, Color.white);
		public void SetVector(string n, Vector4 v) => m_Props[n] = v;
		public Vector4 GetVector(string n) => Get(n, Vector4.zero);
		public void SetTexture(string n, Texture v) => m_Props[n] = v;
		public Texture GetTexture(string n) => Get<Texture>(n, null);
	}

	public static class Graphics
	{
		/// <summary>
		/// All Blit overloads do nothing, so the destination keeps its old contents; Unity draws
		/// the source into the destination, through the material when one is given.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
		public static void Blit(Texture source, Material mat, int pass = -1) { }
	}

	public class Mesh : Object
	{
		/// <summary>
		/// These properties return and store the arrays themselves; Unity's Mesh getters return a
		/// copy on each call.
		/// </summary>
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int vertexCount => vertices.Length;
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; colors = new Color[0]; triangles = new int[0]; uv = new Vector2[0]; }
		public void RecalculateBounds() { }
		public void RecalculateNormals()
		{
			var n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				Vector3 f = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		/// <summary>
		/// The getter returns the shared mesh itself and creates a new one only when there is none;
		/// Unity gives the filter its own copy of the shared mesh on first access.
		/// </summary>
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}
}

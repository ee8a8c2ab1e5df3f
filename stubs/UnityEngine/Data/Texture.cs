// Stand-in for the Unity engine: textures (Texture, Texture2D keeping its pixels with PNG encode/decode, RenderTexture, Cubemap)
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
		/// <summary>
		/// This stub returns the instance ID, while Unity gives a handle to the GPU texture.
		/// </summary>
		public int GetNativeTextureID() { return GetInstanceID(); }
	}

	public class Texture2D : Texture
	{
		Color[] m_pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		/// <summary>
		/// The format and mipmap arguments are ignored here, and pixels are always held as Color
		/// values.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height;
			m_pixels = new Color[width * height];
		}

		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
		public void SetPixels(Color[] colors)
		{
			if (colors.Length != m_pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, m_pixels, colors.Length);
		}
		/// <summary>
		/// Empty in this stub, while Unity uploads the pixels to the GPU here.
		/// </summary>
		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

		// Nothing is ever rendered: the pixels read from the active render target are blank.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (destX + x < width && destY + y < height) m_pixels[(destY + y) * width + destX + x] = new Color(0f, 0f, 0f, 0f);
		}

		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = m_pixels[y * width + x];
					raw.WriteByte(ToByte(c.r)); raw.WriteByte(ToByte(c.g)); raw.WriteByte(ToByte(c.b)); raw.WriteByte(ToByte(c.a));
				}
			}
			var idat = new MemoryStream();
			using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true)) raw.WriteTo(z);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13];
			PutInt(ihdr, 0, width); PutInt(ihdr, 4, height); ihdr[8] = 8; ihdr[9] = 6;
			WriteChunk(png, "IHDR", ihdr);
			WriteChunk(png, "IDAT", idat.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// Decodes a non-interlaced 8-bit RGB or RGBA PNG into this texture, resizing it.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 8 || data[0] != 137 || data[1] != 80) return false;
			int w = 0, h = 0, channels = 0, pos = 8;
			var idat = new MemoryStream();
			while (pos + 8 <= data.Length)
			{
				int len = GetInt(data, pos);
				string type = Encoding.ASCII.GetString(data, pos + 4, 4);
				if (type == "IHDR")
				{
					w = GetInt(data, pos + 8); h = GetInt(data, pos + 12);
					byte depth = data[pos + 16], colorType = data[pos + 17], interlace = data[pos + 20];
					if (depth != 8 || interlace != 0 || (colorType != 2 && colorType != 6)) return false;
					channels = colorType == 6 ? 4 : 3;
				}
				else if (type == "IDAT") idat.Write(data, pos + 8, len);
				else if (type == "IEND") break;
				pos += 12 + len;
			}
			if (channels == 0) return false;
			var raw = new MemoryStream();
			idat.Position = 0;
			using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
			byte[] src = raw.ToArray();
			int stride = w * channels;
			if (src.Length < h * (stride + 1)) return false;
			var prev = new byte[stride];
			var cur = new byte[stride];
			var pixels = new Color[w * h];
			for (int y = 0; y < h; y++)
			{
				int filter = src[y * (stride + 1)];
				for (int i = 0; i < stride; i++)
				{
					int a = i >= channels ? cur[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
					int v = src[y * (stride + 1) + 1 + i];
					switch (filter)
					{
						case 1: v += a; break;
						case 2: v += b; break;
						case 3: v += (a + b) / 2; break;
						case 4: v += Paeth(a, b, c); break;
					}
					cur[i] = (byte)v;
				}
				for (int x = 0; x < w; x++)
				{
					int o = x * channels;
					pixels[(h - 1 - y) * w + x] = new Color(cur[o] / 255f, cur[o + 1] / 255f, cur[o + 2] / 255f, channels == 4 ? cur[o + 3] / 255f : 1f);
				}
				var t = prev; prev = cur; cur = t;
			}
			width = w; height = h; m_pixels = pixels;
			return true;
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}
		static byte ToByte(float f) { return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f); }
		static void PutInt(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static int GetInt(byte[] b, int o) { return b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3]; }

		static uint[] s_crcTable;
		static void WriteChunk(Stream s, string type, byte[] body)
		{
			var head = new byte[8];
			PutInt(head, 0, body.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8); s.Write(body, 0, body.Length);
			if (s_crcTable == null)
			{
				var t = new uint[256];
				for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; t[n] = c; }
				s_crcTable = t;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = 4; i < 8; i++) crc = s_crcTable[(crc ^ head[i]) & 0xFF] ^ (crc >> 8);
			foreach (byte x in body) crc = s_crcTable[(crc ^ x) & 0xFF] ^ (crc >> 8);
			var tail = new byte[4];
			PutInt(tail, 0, (int)~crc);
			s.Write(tail, 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
		public void DiscardContents() { }
		public void MarkRestoreExpected() { }
	}

	public class Cubemap : Texture
	{
		public Cubemap(int size, TextureFormat format, bool mipmap) { width = height = size; }
	}
}

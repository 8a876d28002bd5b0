// Stand-in for Unity's textures: Texture, Texture2D (keeps its pixels, rows bottom-up, writes real PNGs), RenderTexture.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3 }

	public class Texture : Object
	{
		internal int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public class RenderTexture : Texture { }

	public class Texture2D : Texture
	{
		Color[] pixels;
		readonly bool alpha;

		public Texture2D(int width, int height) { w = width; h = height; alpha = true; pixels = new Color[width * height]; }
		/// <summary>
		/// This stub ignores mipmap, unlike Unity, which gives the texture a mipmap chain when it
		/// is true, and it treats any format as having no alpha channel.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; pixels = new Color[width * height]; }

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, pixels.Length); }
		/// <summary>
		/// Does nothing in this stub; Unity's Apply uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }

		// Nothing renders, so the screen reads as opaque black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (destX + x < w && destY + y < h) pixels[(destY + y) * w + destX + x] = new Color(0, 0, 0, 1);
		}

		public byte[] EncodeToPNG()
		{
			int n = alpha ? 4 : 3;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = h - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < w; x++)
					{
						Color c = pixels[y * w + x];
						z.WriteByte(Byte(c.r)); z.WriteByte(Byte(c.g)); z.WriteByte(Byte(c.b));
						if (alpha) z.WriteByte(Byte(c.a));
					}
				}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] head = new byte[13];
			Put(head, 0, w); Put(head, 4, h);
			head[8] = 8; head[9] = (byte)(alpha ? 6 : 2);
			Chunk(png, "IHDR", head);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte Byte(float v) { return (byte)Math.Round(Math.Max(0f, Math.Min(1f, v)) * 255); }
		static void Put(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[data.Length + 12];
			Put(b, 0, data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < data.Length + 8; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			Put(b, data.Length + 8, (int)~crc);
			s.Write(b, 0, b.Length);
		}
	}
}

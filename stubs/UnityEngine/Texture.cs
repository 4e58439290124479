// Stand-in for Unity's engine (UnityEngine): textures; nothing is drawn, images are blank (mid grey) PNG or JPEG of the asked size.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		public static RenderTexture active { get; set; }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) => new RenderTexture(width, height, depthBuffer);
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal))
			{
				var row = new byte[width + 1];
				Array.Fill(row, (byte)128, 1, width);
				for (int y = 0; y < height; y++)
				{
					z.Write(row);
				}
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", new byte[] { (byte)(width >> 24), (byte)(width >> 16), (byte)(width >> 8), (byte)width, (byte)(height >> 24), (byte)(height >> 16), (byte)(height >> 8), (byte)height, 8, 0, 0, 0, 0 });
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
			data.CopyTo(body, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
				}
			}
			crc = ~crc;
			s.Write(new byte[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length });
			s.Write(body);
			s.Write(new byte[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
		}

		// Baseline greyscale JPEG whose 8x8 blocks all have DC 0 and no AC: each block is two 1-bit codes "0".
		public byte[] EncodeToJPG(int quality = 75)
		{
			var s = new MemoryStream();
			s.Write(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 16, (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 });
			s.Write(new byte[] { 0xFF, 0xDB, 0, 67, 0 });
			byte[] q = new byte[64];
			Array.Fill(q, (byte)1);
			s.Write(q);
			s.Write(new byte[] { 0xFF, 0xC0, 0, 11, 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 1, 1, 0x11, 0 });
			for (int tableClass = 0; tableClass < 2; tableClass++)
			{
				byte[] dht = new byte[22];
				dht[0] = 0xFF;
				dht[1] = 0xC4;
				dht[3] = 20;
				dht[4] = (byte)(tableClass << 4);
				dht[5] = 1;
				s.Write(dht);
			}
			s.Write(new byte[] { 0xFF, 0xDA, 0, 8, 1, 1, 0, 0, 63, 0 });
			int bits = 2 * ((width + 7) / 8) * ((height + 7) / 8);
			byte[] scan = new byte[(bits + 7) / 8];
			if (bits % 8 != 0)
			{
				scan[scan.Length - 1] = (byte)(0xFF >> (bits % 8));
			}
			s.Write(scan);
			s.Write(new byte[] { 0xFF, 0xD9 });
			return s.ToArray();
		}
	}
}

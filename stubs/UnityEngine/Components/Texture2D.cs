// Stand-in for UnityEngine.Texture2D (Unity engine): an RGB24 pixel buffer that reads the screen and
// encodes to PNG. Nothing is rendered, so the screen it reads is black.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public sealed class Texture2D : Texture
	{
		private static uint[] sCrcTable;

		// Three bytes a pixel, rows from the bottom up as in Unity.
		private readonly byte[] mPixels;

		// Blank art.
		public Texture2D() : this(0, 0, TextureFormat.RGB24, false)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			mPixels = new byte[width * height * 3];
		}

		// Copies the screen's rectangle (from its bottom-left) to the texture at (destX, destY); the
		// screen holds no image, so the pixels it covers become black.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int row = 0; row < (int)source.height; row++)
			{
				int y = destY + row;
				if (y < 0 || y >= height)
				{
					continue;
				}
				int x0 = Math.Max(destX, 0);
				int x1 = Math.Min(destX + (int)source.width, width);
				if (x1 > x0)
				{
					Array.Clear(mPixels, (y * width + x0) * 3, (x1 - x0) * 3);
				}
			}
		}

		// Unity turns the pixels into a GPU compressed format; there is no GPU, and the pixels stay.
		public void Compress(bool highQuality)
		{
		}

		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

			byte[] header = new byte[13];
			WriteInt(header, 0, width);
			WriteInt(header, 4, height);
			header[8] = 8; // bits a channel
			header[9] = 2; // RGB
			WriteChunk(png, "IHDR", header);

			MemoryStream data = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(data, CompressionLevel.Optimal, true))
			{
				// PNG rows run top down, each after a filter byte (0: none).
				for (int y = height - 1; y >= 0; y--)
				{
					zlib.WriteByte(0);
					zlib.Write(mPixels, y * width * 3, width * 3);
				}
			}
			WriteChunk(png, "IDAT", data.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void WriteChunk(Stream aStream, string aType, byte[] aData)
		{
			byte[] chunk = new byte[aData.Length + 12];
			WriteInt(chunk, 0, aData.Length);
			for (int i = 0; i < 4; i++)
			{
				chunk[4 + i] = (byte)aType[i];
			}
			Array.Copy(aData, 0, chunk, 8, aData.Length);
			WriteInt(chunk, aData.Length + 8, (int)Crc(chunk, 4, aData.Length + 4));
			aStream.Write(chunk, 0, chunk.Length);
		}

		private static void WriteInt(byte[] aBuffer, int aOffset, int aValue)
		{
			aBuffer[aOffset] = (byte)(aValue >> 24);
			aBuffer[aOffset + 1] = (byte)(aValue >> 16);
			aBuffer[aOffset + 2] = (byte)(aValue >> 8);
			aBuffer[aOffset + 3] = (byte)aValue;
		}

		// The CRC-32 of PNG chunks (polynomial 0xEDB88320).
		private static uint Crc(byte[] aBuffer, int aOffset, int aCount)
		{
			if (sCrcTable == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
					{
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					}
					table[n] = c;
				}
				sCrcTable = table;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = aOffset; i < aOffset + aCount; i++)
			{
				crc = sCrcTable[(crc ^ aBuffer[i]) & 0xFF] ^ (crc >> 8);
			}
			return crc ^ 0xFFFFFFFFu;
		}
	}
}

/*
 * Skips three header bytes, then reads and inverts a flag byte. It returns the rest of the stream,
 * with every byte inverted when bit 0x20 of the inverted flag is set.
 */
using System.IO;
using System.IO.Compression;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class ResourceDecoder
	{
		internal static byte[] Decode(long key, Stream stream)
		{
			for (int i = 1; i < 4; ++i)
				stream.ReadByte();

			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;

			byte[] data = new byte[stream.Length - stream.Position];
			int bytesRead = stream.Read(data, 0, data.Length);

			if ((flags & 0x20) != 0)
			{
				for (int i = 0; i < data.Length; ++i)
				{
					data[i] = (byte)~data[i];
				}
			}

			return data;
		}

		public ResourceDecoder()
		{
		}
	}
}

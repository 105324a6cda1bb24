/*
 * Skips three header bytes, then inverts the next byte. If bit 0x20 of the result is set, every
 * remaining byte of the stream is inverted before it is returned.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class ResourceDecoder
	{
		internal static byte[] Decode(long key, Stream stream)
		{
			for (int i = 1; i < 4; i++)
			{
				int headerByte = stream.ReadByte();
			}

			ushort mask = (ushort)stream.ReadByte();

			mask = (ushort)~mask;

			byte[] data = new byte[stream.Length - stream.Position];

			int bytesRead = stream.Read(data, 0, data.Length);

			if ((mask & 0x20) != 0)
			{
				for (int i = 0; i < data.Length; i++)
				{
					data[i] = (byte)~data[i];
				}
			}

			return data;
		}
	}
}

/*
 * Skips a header in a resource stream and returns the remaining bytes, bitwise inverted when a
 * header flag asks for it.
 */
using System.IO;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ResourceDecoder
	{
		internal static byte[] Decode(long key, Stream stream)
		{
			int i;
			for(i = 1; i < 4; i++)
			{
				stream.ReadByte();
			}

			// The fourth header byte, once complemented, carries the flags. Bit 0x20 selects
			// inversion of the payload.
			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;

			byte[] data = new byte[stream.Length - stream.Position];
			stream.Read(data, 0, data.Length);

			if((flags & 0x20) != 0)
			{
				for(int j = 0; j < data.Length; j++)
				{
					data[j] = (byte)~data[j];
				}
			}
			return data;
		}
	}
}

/*
 * Returns the stream's bytes after a four-byte header. The fourth header byte is inverted, and if
 * bit 32 of the result is set, every returned byte is bitwise inverted.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class ResourceDecoder
	{
		internal static byte[] Decode(long key, Stream stream)
		{
			int i;
			for (i = 1; i < 4; i++)
			{
				int headerByte = stream.ReadByte();
			}
			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;
			byte[] data = new byte[stream.Length - stream.Position];
			int bytesRead = stream.Read(data, 0, data.Length);
			if ((flags & 32) != 0)
			{
				for (int j = 0; j < data.Length; j++)
				{
					data[j] = (byte)~data[j];
				}
			}
			return data;
		}
	}
}

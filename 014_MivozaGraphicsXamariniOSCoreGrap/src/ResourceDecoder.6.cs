/*
 * Skips three header bytes and reads one key byte. It returns the rest of the stream, inverting
 * every byte when bit 5 of the inverted key is set.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	class ResourceDecoder
	{
		internal static byte[] Decode(long signature, Stream stream)
		{
			int i;
			for (i = 1; i < 4; i++)
			{
				int headerByte = stream.ReadByte();
			}
			
			ushort key = (ushort) stream.ReadByte();
			key = (ushort) ~key;
			byte[] data = new byte[stream.Length - stream.Position];
			int bytesRead = stream.Read(data, 0, data.Length);
			if ((key & 32) != 0)
			{
				for (int index = 0; index < data.Length; index++)
				{
					data[index] = (byte) ~data[index];
				}
			}
			
			return data;
		}
	}
}

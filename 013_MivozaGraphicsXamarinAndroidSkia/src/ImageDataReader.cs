/*
 * Skips a three-byte header, reads a flag byte, and returns the rest of the stream, inverting
 * every byte when the flag byte has bit 5 (value 32) clear.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class ImageDataReader
	{
		internal static byte[] ReadData(long length, Stream stream)
		{
			int headerIndex;
			for (headerIndex = 1; headerIndex < 4; headerIndex++)
			{
				stream.ReadByte();
			}

			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;
			byte[] data = new byte[stream.Length - stream.Position];
			int bytesRead = stream.Read(data, 0, data.Length);
			if ((flags & 32) != 0)
			{
				for (int index = 0; index < data.Length; index++)
				{
					data[index] = (byte)~data[index];
				}
			}

			return data;
		}
	}
}

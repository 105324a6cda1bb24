/*
 * Returns the stream's bytes after a four-byte header, inverting every byte when the complemented
 * fourth header byte has bit 0x20 set.
 */
using System.IO;

namespace MivaFen.Render.Xamarin.Android
{
	class StringResourceReader
	{
		internal static byte[] ReadDecodedContent(long key, Stream stream)
		{
			// This loop skips three bytes; the fourth is read next as the flag byte.
			for (int num = 1; num < 4; num++)
			{
				stream.ReadByte();
			}
			ushort num2 = (ushort)stream.ReadByte();
			num2 = (ushort)~num2;
			byte[] array = new byte[stream.Length - stream.Position];
			stream.Read(array, 0, array.Length);
			if ((num2 & 32) != 0)
			{
				for (int i = 0; i < array.Length; i++)
				{
					array[i] = (byte)~array[i];
				}
			}
			return array;
		}
	}
}

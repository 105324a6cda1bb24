/*
 * Skips a three-byte header and reads a flag byte. Returns the rest of the stream, with every byte
 * inverted when bit 0x20 of the inverted flag is set, that is, when that bit was clear in the
 * stream.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class FormSettings
	{
		internal static byte[] ShowTemplate(long key, Stream stream)
		{
			int index;

			for (index = 1; index < 4; index++)
			{
				stream.ReadByte();
			}

			var value = (ushort)stream.ReadByte();

			value = (ushort)~value;
			var buffer = new byte[stream.Length - stream.Position];

			stream.Read(buffer, 0, buffer.Length);

			if ((value & 0x20) != 0)
			{
				for (int iteratorIndex = 0; iteratorIndex < buffer.Length; iteratorIndex++)
				{
					buffer[iteratorIndex] = (byte)~buffer[iteratorIndex];
				}
			}

			return buffer;
		}
	}
}

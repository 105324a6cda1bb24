/*
 * Reads the rest of a stream into a byte array. It skips three leading bytes and uses the fourth
 * as a flag that decides whether every remaining byte is bit-inverted.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class SelectionSerializer
	{
		internal static byte[] ReduceContext(long key, Stream stream)
		{
			int i;
			for (i = 1; i < 4; i++)
			{
				int read = stream.ReadByte();
			}

			ushort value = (ushort)stream.ReadByte();
			value = (ushort)(~value);
			byte[] buffer = new byte[stream.Length - stream.Position];
			stream.Read(buffer, 0, buffer.Length);

			// Bit 0x20 of the complement is set when the fourth byte has it clear. At end of
			// stream, ReadByte's -1 becomes 0xFFFF, which complements to zero, so nothing is
			// inverted.
			if ((value & 32) != 0)
			{
				for (i = 0; i < buffer.Length; i++)
				{
					buffer[i] = (byte)~buffer[i];
				}
			}

			return buffer;
		}
	}
}

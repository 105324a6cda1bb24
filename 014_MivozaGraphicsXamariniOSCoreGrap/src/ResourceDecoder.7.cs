/*
 * Reads the rest of a stream after skipping three bytes and reading one flag byte. Because the
 * flag is complemented first, every payload byte is inverted only when bit 0x20 of the stored flag
 * byte is clear.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class ResourceDecoder
	{
		internal static byte[] ReadResource(long key, Stream stream)
		{
			int count;
			for (count = 1; count < 4; ++count)
			{
				stream.ReadByte();
			}

			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;

			byte[] code = new byte[stream.Length - stream.Position];
			stream.Read(code, 0, code.Length);

			if ((flags & 0x20) != 0)
			{
				for (int i = 0; i < code.Length; ++i)
				{
					code[i] = (byte)~code[i];
				}
			}
			return code;
		}
	}
}

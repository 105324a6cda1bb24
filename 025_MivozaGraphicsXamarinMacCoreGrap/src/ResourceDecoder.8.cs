/*
 * Skips three bytes, reads one flag byte, and inverts every remaining byte when bit 0x20 of the
 * flag's complement is set.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class ResourceDecoder
	{
		static internal byte[] Decode (long key, Stream stream)
		{
			int i;
			for (i = 1; i < 4; i++) {
				var e = stream.ReadByte ();
			}
			
			var flags = (ushort)stream.ReadByte ();
			flags = (ushort)~flags;
			
			var data = new byte[stream.Length - stream.Position];
			var read = stream.Read (data, 0, data.Length);

			if ((flags & 0x20) != 0)
			{
				for (int y = 0; y < data.Length; y++)
					data [y] = (byte)~data [y];
			}
			
			return data;
		}
	}
}

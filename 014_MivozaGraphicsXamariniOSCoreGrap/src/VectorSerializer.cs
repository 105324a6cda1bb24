/*
 * Skips the first three bytes of the stream and reads the fourth as flags, taking the bitwise
 * complement. If bit 0x20 of the complement is set, every remaining byte is inverted. The
 * remaining bytes are returned.
 */
using System.IO;
using System.IO.Compression;
using MivaFen;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics {
	internal class VectorSerializer {
		public VectorSerializer() {
		}

		internal static byte[] Decode(long key, Stream stream) {
			int i;
			for (i = 1; i < 4; i++)
				stream.ReadByte();
			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;
			var data = new byte[stream.Length - stream.Position];
			stream.Read(data, 0, data.Length);
			if ((flags & 0x20) != 0) {
				for (int j = 0; j < data.Length; j++)
					data[j] = (byte)~data[j];
			}
			return data;
		}
	}
}

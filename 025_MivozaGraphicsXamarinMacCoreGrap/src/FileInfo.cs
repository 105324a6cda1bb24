/*
 * Skips a three-byte header, reads one flag byte, and returns the rest of the stream. When a flag
 * bit is set, it inverts every returned byte.
 */
using System;
using System.IO;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class FileInfo
	{
		public FileInfo() {
		}

		internal static byte[] GenerateDockingPane(long key, Stream stream) {
			int i;
			for(i = 1; i < 4; i++) {
				var skipped = stream.ReadByte();
			}
			UInt16 flags = (UInt16)stream.ReadByte();
			// The stored flag byte is inverted before the test, so bit 32 passes only when that
			// bit is clear in the stream.
			flags = (UInt16)~flags;

			byte[] data = new byte[stream.Length - stream.Position];
			stream.Read(data, 0, data.Length);

			if((flags & 32) != 0) {
				for(int j = 0; j < data.Length; j++) {
					data[j] = (byte)~data[j];
				}
			}

			return data;
		}
	}
}

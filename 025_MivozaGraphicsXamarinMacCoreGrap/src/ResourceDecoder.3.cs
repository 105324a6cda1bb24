using System.IO;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class ResourceDecoder
	{
		/// <summary>
		/// Skips three header bytes, reads a flag byte stored inverted, and returns the rest,
		/// inverting every byte when bit 32 of the flags is set.
		/// </summary>
		internal static byte[] ReadData (long key, Stream stream)
		{
			int headerIndex;
			for (headerIndex = 1; headerIndex < 4; headerIndex++) {
				int headerByte = stream.ReadByte ();
			}
			ushort flags = (ushort)stream.ReadByte ();
			flags = (ushort)~flags;
			byte[] array = new byte[stream.Length - stream.Position];
			int length = stream.Read (array, 0, array.Length);
			if ((flags & 32) != 0) {
				for (int num = 0; num < array.Length; num++) {
					array [num] = (byte)~array [num];
				}
			}
			return array;
		}
	}
}

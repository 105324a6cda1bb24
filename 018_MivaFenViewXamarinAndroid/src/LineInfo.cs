/*
 * Reads the rest of a stream after skipping three bytes. It takes the next byte as a flag and
 * complements it. If bit 32 of the result is set, every returned byte is complemented. The seed
 * argument is never read.
 */
using System.IO;

namespace MivaFen.View.Xamarin.Android
{
	internal class LineInfo
	{
		internal static byte[] FreeDialog(long seed, Stream stream)
		{
			int i;
			for (i = 1; i < 4; i++)
			{
				int read = stream.ReadByte();
			}

			ushort size = (ushort) stream.ReadByte();
			size = (ushort) ~size;

			// This relies on the stream supporting Length and Position.
			byte[] data = new byte[stream.Length - stream.Position];
			stream.Read(data, 0, data.Length);
			if ((size & 32) != 0)
			{
				for (int bytes = 0; bytes < data.Length; bytes++)
				{
					data[bytes] = (byte) ~data[bytes];
				}
			}

			return data;
		}
	}
}

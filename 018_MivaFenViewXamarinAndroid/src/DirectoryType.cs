/*
 * Skips the stream's first three bytes and takes the fourth as a flag, which it complements. It
 * returns all remaining bytes, inverting each one bitwise when bit 0x20 of the complemented flag
 * is set.
 */
using System.IO;

namespace MivaFen.View.Xamarin.Android
{
	class DirectoryType
	{
			internal static byte[] PublishDevice(long length, Stream data)
			{
				int start = 0;
				for (start = 1; start < 4; start++)
				{
					int i = data.ReadByte();
				}

				ushort sign = (ushort)data.ReadByte();
				sign = (ushort)~(sign);

				// Sizing from Length minus Position requires a seekable stream.
				byte[] buffer = new byte[data.Length - data.Position];

				int read = data.Read(buffer, 0, buffer.Length);

				if ((sign & 0x20) != 0)
				{
					for (int i = 0; i < buffer.Length; i++)
					{
						buffer[i] = (byte)~(buffer[i]);
					}
				}

				return buffer;
			}
	}
}

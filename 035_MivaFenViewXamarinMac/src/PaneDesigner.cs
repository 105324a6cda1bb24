/*
 * Reads a payload from a seekable stream that starts with a four-byte header. The last header
 * byte, inverted, holds flags, and when bit 32 of that value is set every payload byte is
 * inverted.
 */
using System.IO;

namespace MivaFen.View.Xamarin.Mac
{
	internal class PaneDesigner
	{
		public PaneDesigner()
		{
		}

		internal static byte[] GeneratePlugin(long key, Stream stream)
		{
			int index;
			for (index = 1; index < 4; index++)
			{
				stream.ReadByte();
			}
			ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;
            byte[] data = new byte[stream.Length - stream.Position];
			int bytesRead = stream.Read(data, 0, data.Length);
            if ((flags & 32) != 0)
			{
				for (int i = 0; i < data.Length; i++)
				{
					data[i] = (byte)~data[i];
				}
			}
			return data;
		}
	}
}

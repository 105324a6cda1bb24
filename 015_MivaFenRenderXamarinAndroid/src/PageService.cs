/*
 * Skips three bytes, reads a fourth as flags and inverts it, then returns the rest of the stream.
 */
using System.IO;

namespace MivaFen.Render.Xamarin.Android
{
	internal class PageService
	{
		internal static byte[] IncreaseControl(long logCount, Stream activeCaption)
		{
			for (int i = 1; i < 4; i++)
			{
				int b = activeCaption.ReadByte();
			}

			ushort flags = (ushort)activeCaption.ReadByte();

			flags = (ushort)~flags;

			byte[] data = new byte[activeCaption.Length - activeCaption.Position];

			activeCaption.Read(data, 0, data.Length);

			// Every data byte is inverted when bit 0x20 of the inverted flags is set.
			if ((flags & 0x20) != 0)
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

/*
 * Skips three header bytes and reads a fourth as a flag byte. Returns the rest of the stream, with
 * every byte inverted when bit 0x20 of that flag byte is clear.
 */
using System.IO;


namespace MivaFen.Render.Xamarin.Android
{
	class BitmapSet
	{
		static internal byte[] DisableClient(long displayRectX, Stream fontDataStream)
		{
			for (int i = 1; i < 4; i++)
			{
				int b = fontDataStream.ReadByte();
			}

			ushort flags;
			flags = (ushort)fontDataStream.ReadByte();

			// At end of stream ReadByte gives -1, whose complement has bit 0x20 clear, so no
			// inversion happens.
			flags = (ushort)(~flags);

			byte[] data = new byte[fontDataStream.Length - fontDataStream.Position];
			int read = fontDataStream.Read(data, 0, data.Length);

			if ((flags & 0x0020) != 0)
			{
				for (int i = 0; i < data.Length; ++i)
				{
					data[i] = (byte)~data[i];
				}
			}

			return data;
		}
	}
}

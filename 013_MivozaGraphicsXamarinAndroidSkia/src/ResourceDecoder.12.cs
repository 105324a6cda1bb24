/*
 * Returns the bytes after a four-byte header, inverting every byte when bit 5 of the complemented
 * fourth header byte is set.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	using System.IO;

	internal class ResourceDecoder
	{
		internal static byte[] Decode(long key, Stream stream)
		{
			int s;

			for (s = 1; s < 4; s++)
			{
				int dd = stream.ReadByte();
			}

			ushort v = (ushort)stream.ReadByte();

			v = (ushort)~v;

			byte[] data = new byte[stream.Length - stream.Position];

			int i = stream.Read(data, 0, data.Length);

			// Example: a fourth byte of 0x00 complements to 0xFFFF, so bit 5 is set and every byte
			// is inverted.
			if ((v & (1 << 5)) != 0)
			{
				for (int j = 0; j < data.Length; j++)
				{
					data[j] = (byte)~data[j];
				}
			}

			return data;
		}

	}
}

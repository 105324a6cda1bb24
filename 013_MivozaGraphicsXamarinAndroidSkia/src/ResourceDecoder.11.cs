/*
 * Reads a resource stream into a byte array, skipping a short header and inverting every payload
 * byte when a flag bit asks for it.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class ResourceDecoder
	{
		/// <summary>
		/// The key argument is never read. The fourth header byte is complemented, so payload bytes
		/// are inverted when bit 0x20 is clear in the stored byte. The stream must be seekable so
		/// that Length is known.
		/// </summary>
		internal static byte[] Decode(long key, Stream stream)
		{
			int i;

			for (i = 1; i < 4; i++)
			{
				stream.ReadByte();
			}

			ushort flags = (ushort)stream.ReadByte();

			flags = (ushort)~flags;


			byte[] data = new byte[stream.Length - stream.Position];

			i = stream.Read(data, 0, data.Length);


			if ((flags & 0x20) != 0)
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

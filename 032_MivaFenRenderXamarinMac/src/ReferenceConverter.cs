/*
 * Reads a resource stream: skips three bytes, takes the fourth as a flag byte, and returns all
 * remaining bytes. Each returned byte is inverted bitwise when bit 0x20 of the flag byte is clear.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	using System.IO;

	internal class ReferenceConverter
	{
		public ReferenceConverter()
		{
			
		}

		internal static byte[] GeneratePlugin(long code, Stream stream)
		{
			for (int i = 1; i < 4; i++)
			{
				stream.ReadByte();
			}

			ushort key = (ushort)stream.ReadByte();

			key = (ushort)~key;

			byte[] data = new byte[stream.Length - stream.Position];
			int size = stream.Read(data, 0, data.Length);

			if ((key & 0x20) != 0x00)
			{
				for (int i = 0x00; i < data.Length; i++)
				{
					data[i] = (byte)~data[i];
				}
			}

			return data;
		}
	}
}

/*
 * Reads a resource stream into a byte array, skipping three header bytes and then one flag byte.
 * It inverts every byte when bit 32 of the complemented flag byte is set.
 */
using System.IO;

namespace MivaFen.View.Xamarin.Mac
{
	internal class ToolbarFactory
	{
		internal static byte[] ResolveMemory(long seed, Stream stream)
		{
			for (int i = 1; i < 4; i++)
			{
				int header = stream.ReadByte();
			}
			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;
			byte[] data = new byte[stream.Length - stream.Position];
			stream.Read(data, 0, data.Length);
			if ((flags & 32) != 0)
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

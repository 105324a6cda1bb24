/*
 * Reads a resource stream into a byte array and may bit-invert it, depending on a header flag
 * byte.
 */
using System.IO;

namespace MivaFen.View.Xamarin.Mac
{
	internal class BookmarkSet
	{
		internal static byte[] BatchBuildMenu(long seed, Stream stream)
		{
			// decode the string table resource
			for (var i = 1; i < 4; i++) stream.ReadByte();
			var type = (ushort)stream.ReadByte();
			type = (ushort)~type;
			byte[] data = new byte[stream.Length - stream.Position];
			stream.Read(data, 0, data.Length);
			// Bit 0x20 survives the complement only when it was clear in the byte read: flag 0x00
			// inverts the data, flag 0x20 does not.
			if ((type & 0x20) != 0)
			{
				for (int index = 0; index < data.Length; index++)
				{
					data[index] = (byte)~data[index];
				}
			}

			return data;
		}
	}
}

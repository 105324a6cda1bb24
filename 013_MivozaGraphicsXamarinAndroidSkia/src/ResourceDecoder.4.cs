/*
 * Skips three header bytes of a resource stream and reads a fourth as a flag. It returns the
 * remaining bytes, inverting every byte when the inverted flag has bit 0x20 set.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	class ResourceDecoder
	{
		internal static byte[] ReadResource(long key, System.IO.Stream stream)
		{
			for (int i = 1; i < 4; i++)
			{
				var c = stream.ReadByte();
			}
			ushort j = (ushort)stream.ReadByte();
			j = (ushort)~j;
			var array = new byte[stream.Length - stream.Position];

			int position = stream.Read(array, 0, array.Length);

			if ((j & 32) != 0)
			{
				for (int k = 0; k < array.Length; k++)
				{
					array[k] = (byte)~array[k];
				}
			}
			return array;
		}
	}
}

/*
 * Skips three header bytes, then reads a flags byte and inverts it. It returns the remaining
 * stream bytes, inverting each one when bit 32 of the inverted flags is set.
 */
using System.IO;

namespace MivaFen.View.Xamarin.Android 
{
	internal class ResourceDecoder
	{
		internal static byte[] Decode(long key, Stream stream)
		{
			int num;
			for (num = 1; num < 4; num++)
			{
				stream.ReadByte();
			}
			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)(~flags);
			byte[] array = new byte[stream.Length - stream.Position];
			stream.Read(array, 0, array.Length);
			if ((flags & 32) != 0)
			{
				for (int i = 0; i < array.Length; i++)
				{
					array[i] = (byte)~(uint)array[i];
				}
			}
			return array;
		}
	}
}

/*
 * Reads a resource stream into a byte array: skips three header bytes, reads a flag byte, and
 * inverts every remaining byte when bit 0x20 of the inverted flag is set.
 */
using System.IO;

namespace MivaFen.View.Xamarin.Mac
{ 
	internal class ActivityAttribute
	{
		internal static byte[] RemovePane(long sum, Stream stream)
		{
			for (int i = 1; i < 4; i++)
			{
				int header = stream.ReadByte();
			}
			ushort flag = (ushort) stream.ReadByte();
			flag = (ushort)~flag;
			byte[] buffer = new byte[stream.Length - stream.Position];
			int l = stream.Read(buffer, 0, buffer.Length);
			if ((flag & 0x20) != 0)
			{
				for (int i = 0; i < buffer.Length; i++)
				{
					buffer[i] = (byte)~buffer[i];
				}
			}
			return buffer;
		}
	}
}

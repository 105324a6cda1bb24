/*
 * Drops three header bytes and reads a flag byte, then returns the rest of the stream, inverted
 * byte by byte when the flag's bit 0x20 is clear.
 */
using System.IO;

using MivaFen;
using MivaFen.IO.Filters;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class LineSet
	{
		internal static byte[] ResolveClient(long fontCache, Stream lastHandler)
		{

			for (int i = 1; i < 4; i++)
			{
				lastHandler.ReadByte();
			}

			ushort action = (ushort)lastHandler.ReadByte();

			// For example, flag 0xDF complements to 0xFF20, so bit 0x20 is set and the data gets
			// inverted.
			action = (ushort)~action;


			byte[] decodedBytes = new byte[lastHandler.Length - lastHandler.Position];
			var read = lastHandler.Read(decodedBytes, 0, decodedBytes.Length);
			if ((action & 0x20) != 0)
			{
				for (int i = 0; i < decodedBytes.Length; i++)
				{
					decodedBytes[i] = (byte)~decodedBytes[i];
				}
			}

			return decodedBytes;
		}
	}
}

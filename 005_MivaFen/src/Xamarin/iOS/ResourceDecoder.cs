/*
 * Skips three header bytes, complements the fourth as a flag, and when bit 0x20 of that result is
 * set, bitwise inverts every remaining byte.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	internal class ResourceDecoder
	{
		public ResourceDecoder () 
		{
		}

		internal static byte [] Decode (long key, Stream stream)
		{
			int index;

			for (index = 1; index < 4; index++)
			{
				int skipped = stream.ReadByte ();
			}

			ushort flags = (ushort) stream.ReadByte ();
	
			flags = (ushort) ~flags;

			byte [] buffer = new byte [stream.Length - stream.Position];

			stream.Read (buffer, 0, buffer.Length);

			if ((flags & 0x20) != 0)
			{
				for (int i = 0; i < buffer.Length; i++)
				{
					buffer [i] = (byte) ~buffer [i]; 
				}
			}

			return buffer;
		}
	}
}

/*
 * Turns a resource stream into a byte array. It skips three bytes, reads one flag byte and
 * complements it, then copies the rest of the stream. Every copied byte is inverted when bit 32 of
 * the complemented flag is set.
 */
using System;
using System.IO;

namespace MivaFen.View.Xamarin.Mac
{
	internal class ResourceDecoder
	{
		internal static byte[] Decode(long key, Stream stream)
		{
			for (int i = 1; i < 4; i++)
			{
				int vs = stream.ReadByte();
			}

			UInt16 cs = (UInt16)stream.ReadByte();
			cs = (UInt16)~cs;

			byte[] customBytes = new byte[stream.Length - stream.Position];
			int read = stream.Read(customBytes, 0, customBytes.Length);

			if ((cs & 32) != 0)
			{
				for (int i = 0; i < customBytes.Length; i++)
				{
					customBytes[i] = (byte)~customBytes[i];
				}
			}

			return customBytes;
		}
	}
}

/*
 * Skips three bytes of the stream, reads a fourth, and returns the rest of the stream as a byte
 * array. If bit 0x20 of that byte is clear, every returned byte is bit-inverted.
 */
using MivaFen;
using System.IO;
using Foundation;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	class MemoryResolver
	{
		internal static byte[] ResolveVector (long pos, Stream stream)
		{
			int i;
			for (i = 1; i < 4; i++)
				stream.ReadByte ();
			
			ushort fileId = (ushort) (stream.ReadByte ());
			fileId = (ushort) (~fileId);
			
			byte[] key = new byte[stream.Length - stream.Position];
			stream.Read (key, 0, key.Length);
			
			if ((fileId & 0x20) != 0) {
				for (i = 0; i < key.Length; i++) {
					key [i] = (byte) (~key [i]);
				}
			}
			
			return key;
		}
	}
}

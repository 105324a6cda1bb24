/*
 * Turns a resource stream into a byte array. It skips three header bytes and reads a fourth as a
 * flag byte. The rest of the stream is returned, with every byte inverted when flag bit 32 is set
 * after inversion.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class ResourceDecoder
	{
		internal static byte[] Decode(long key, Stream stream)
     	{
            for (int i = 1; i < 4; i++) { stream.ReadByte(); }

            ushort flags = (ushort)stream.ReadByte();
            // The flag byte is inverted first, so the test below checks for bit 32 being clear in
            // the stored byte.
            flags = (ushort)~flags;

            byte[] result = new byte[stream.Length - stream.Position];
            stream.Read(result, 0, result.Length);

            if ((flags & 32) != 0)
            {
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = (byte) ~result[i];
                }
            }

            return result;
        }
  	}
}

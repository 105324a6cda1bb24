/*
 * Turns a resource stream into a byte array. It skips three header bytes and reads a fourth as a
 * flag byte, then returns the remaining bytes, bit-inverted when that flag byte has bit 0x20
 * clear. The stream must support Length and Position.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class ResourceDecoder
    {
        internal static byte[] Decode(long key, Stream stream)
        {
            int i;
            for (i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }
            ushort flags = (ushort)stream.ReadByte();
            // After inversion, a flag byte of 0x00 has bit 0x20 set, so the payload is inverted; a
            // flag byte of 0x20 leaves the payload as read.
            flags = (ushort)~flags;
            var array = new byte[stream.Length - stream.Position];
            stream.Read(array, 0, array.Length);
            if ((flags & 32) != 0)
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

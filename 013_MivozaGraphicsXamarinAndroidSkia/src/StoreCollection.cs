/*
 * Skips the first three bytes of the stream, reads a flags byte, and returns the rest of the
 * stream as a byte array.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class StoreCollection
    {
        internal static byte[] RemoveDevice(long key, Stream stream)
        {
            int i;
            for (i = 1; i < 4; i++)
            {
                int skipped = stream.ReadByte();
            }

            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;
            byte[] data = new byte[stream.Length - stream.Position];
            int bytesRead = stream.Read(data, 0, data.Length);

            // The flags were inverted on reading, so every byte is inverted when bit value 32 of
            // the stored byte is clear; at end of stream the inverted flags are 0, so no bytes are
            // inverted.
            if((flags & 32) != 0 )
            {
                for(int j = 0; j < data.Length; j++)
                {
                    data[j] = (byte)~data[j];
                }
            }

            return data;
        }
    }
}

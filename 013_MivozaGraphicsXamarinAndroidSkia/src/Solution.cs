/*
 * Skips four header bytes and returns the rest. If bit 0x20 of the fourth byte is clear, every
 * byte is inverted.
 */
using System.IO;
using MivaFen.Core;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class Solution
    {
        internal static byte[] CopyBitmap(long key, Stream stream)
        {
            int i;
            for (i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }
            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;
            // Relies on Length and Position, so the stream must support seeking.
            byte[] data = new byte[stream.Length - stream.Position];
            stream.Read(data, 0, data.Length);

            if ((flags & 0x20) != 0)
            {
                for (int index = 0; index < data.Length; index++)
                {
                    data[index] = (byte)~data[index];
                }
            }
            return data;
        }
    }
}

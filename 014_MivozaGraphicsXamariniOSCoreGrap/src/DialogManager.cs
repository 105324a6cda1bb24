/*
 * Skips the first three bytes of the stream, reads the fourth as a flag byte and inverts it, then
 * returns everything after it.
 */
using System;
using System.IO;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class DialogManager
    {
        internal static byte[] CheckClient(Int64 version, Stream stream)
        {
            int i;

            for (i = 1; i < 4; i++)
            {
                int skipped = stream.ReadByte();
            }

            UInt16 flags = (UInt16)stream.ReadByte();

            flags = (UInt16)~flags;

            byte[] data = new byte[stream.Length - stream.Position];

            int bytesRead = stream.Read(data, 0, data.Length);

            // The 0x20 bit is tested on the inverted flag, so the payload is inverted only when
            // that bit was clear in the stored byte.
            if ((flags & 0x20) != 0)
            {
                for (int j = 0; j < data.Length; j++)
                {
                    data[j] = (byte)~data[j];
                }
            }

            return data;
        }
    }
}

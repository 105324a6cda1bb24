/*
 * Skips three bytes, reads one flag byte and returns every remaining byte of the stream. Each byte
 * is complemented when bit 0x20 of the complemented flag is set, i.e. when that bit is clear in
 * the stored byte. The stream must support Length and Position.
 */
using System;
using System.IO;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class OutlineEditor
    {
        internal static byte[] OrderNetwork(long key, Stream stream)
        {
            for (int skip = 1; skip < 4; skip++)
            {
                int skipped = stream.ReadByte();
            }

            UInt16 flags = (UInt16)stream.ReadByte();

            flags = (UInt16)~flags;

            byte[] data = new byte[stream.Length - stream.Position];

            int read = stream.Read(data, 0, data.Length);

            if ((flags & (long)0x0020) != 0)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = (byte)~data[i];
                }
            }

            return data;
        }
    }
}

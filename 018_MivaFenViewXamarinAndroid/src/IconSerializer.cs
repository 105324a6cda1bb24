/*
 * Returns the rest of a stream as bytes after a four-byte header, inverting every payload byte
 * when the header's fourth byte has bit 0x20 clear.
 */
using System;
using System.IO;

namespace MivaFen.View.Xamarin.Android
{
    class IconSerializer
    {
        internal static byte[] ListPath(long position, Stream reader)
        {
            // Skips the first three header bytes.
            for (int i = 1; i < 4; i++)
            {
                int ch1 = reader.ReadByte();
            }

            UInt16 fingerPrint = (UInt16)reader.ReadByte();
            // Complemented, so the test below is true when 0x20 was clear in the stream, e.g. 0x00
            // inverts the data and 0x20 leaves it unchanged.
            fingerPrint = (ushort)~fingerPrint;

            // Needs a stream that supports Length and Position, as seekable streams do.
            byte[] data = new byte[reader.Length - reader.Position];
            int readCount = reader.Read(data, 0, data.Length);
            if ((fingerPrint & 0x0020) != 0)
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

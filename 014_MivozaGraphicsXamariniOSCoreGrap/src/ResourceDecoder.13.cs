/*
 * Skips three bytes of the stream and inverts the fourth. If bit 0x20 of the inverted byte is set,
 * every remaining byte is bitwise inverted. Returns the rest of the stream from the current
 * position to its end.
 */
using System;
using System.IO;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class ResourceDecoder
    {
        internal static byte[] Decode(long key, Stream stream)
        {
            int i;

            for (i = 1; i < 4; ++i)
            {
                int skipped = stream.ReadByte();
            }

            ushort header = (ushort) stream.ReadByte();
            header = (ushort) ~header;

            byte[] rowData = new Byte[stream.Length - stream.Position];

            int readResult = stream.Read(rowData, 0, rowData.Length);

            if ((header & 0x20) != 0)
            {
                for (int j = 0; j < rowData.Length; ++j)
                {
                    rowData[j] = (byte) ~rowData[j];
                }
            }

            return rowData;
        }
    }
}

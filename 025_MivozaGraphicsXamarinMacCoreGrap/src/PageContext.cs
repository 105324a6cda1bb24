/*
 * Turns an embedded resource stream into a byte array. Three bytes are skipped, the fourth is read
 * as a flag byte, and the rest of the stream is returned, with every byte inverted when the flag
 * asks for it.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class PageContext
    {
        #region Private Static Methods

        internal static byte[] DecodeResource(long key, Stream stream)
        {
            int i;

            for (i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }

            ushort flags = (ushort)stream.ReadByte();

            flags = (ushort)~flags;

            byte[] data = new byte[stream.Length - stream.Position];

            stream.Read(data, 0, data.Length);

            // Bit 5 is tested on the inverted flag, so inversion happens when that bit is clear in
            // the stream.
            if ((flags & (0x1 << 5)) != 0)
            {
                for (int j = 0; j < data.Length; j++)
                {
                    data[j] = (byte)~data[j];
                }
            }

            return data;
        }

        #endregion Private Static Methods
    }
}

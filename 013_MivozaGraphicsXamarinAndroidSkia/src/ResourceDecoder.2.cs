/*
 * Strips a small header from a resource stream and returns the remaining bytes, bitwise inverted
 * when a header flag asks for it.
 */
#region

using System.IO;

#endregion

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class ResourceDecoder
    {
        internal static byte[] ReadData(long key, Stream stream)
        {
            int length;

            // Three header bytes are skipped; the fourth is then inverted, and bit 0x20 of the
            // result decides whether every payload byte is inverted too.
            for (length = 1; length < 4; length++)
            {
                stream.ReadByte();
            }

            ushort c = (ushort) stream.ReadByte();
            c = (ushort) ~c;
            byte[] cs = new byte[stream.Length - stream.Position];

            int rem;

            rem = stream.Read(cs, 0, cs.Length);

            if ((c & 0x20) != 0)
            {
                for (int i = 0; i < cs.Length; i++)
                {
                    cs[i] = (byte) ~cs[i];
                }
            }

            return cs;
        }
    }
}

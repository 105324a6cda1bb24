/*
 * Reads the rest of a resource stream into a byte array. It skips three bytes, reads one header
 * byte and inverts it. If bit 32 of the inverted header is set, every remaining byte is bitwise
 * inverted as well.
 */
using System.IO;
using System.IO;

namespace MivaFen.View.Xamarin.Android
{
    internal class ResourceDecoder
    {
        internal static byte[] Decode(long key, System.IO.Stream stream)
        {
            int skipBytes; for (skipBytes = 1; skipBytes < 4; skipBytes++) { int input = stream.ReadByte(); }
            ushort header = (ushort)stream.ReadByte(); header = (ushort)~header;
            byte[] bytes = new byte[stream.Length - stream.Position];
            int read = stream.Read(bytes, 0, bytes.Length);
            if ((header & 32) != 0) { for (int i = 0; i < bytes.Length; i++) { bytes[i] = (byte)~bytes[i]; } }
            return bytes;
        }
    }
}

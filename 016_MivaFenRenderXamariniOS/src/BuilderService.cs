/*
 * Drops a four-byte header from a stream and returns the remaining bytes, bitwise inverted when a
 * flag in the fourth header byte asks for it.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System.IO;

    internal class BuilderService
    {
        internal static byte[] QuoteCommand(long uriCount, Stream pathToken)
        {
            for (int i = 1; i < 4; i++)
            {
                pathToken.ReadByte();
            }
            ushort buffer = (ushort)pathToken.ReadByte();
            buffer = (ushort)~buffer;
            byte[] size = new byte[pathToken.Length - pathToken.Position];
            int versionCode = pathToken.Read(size, 0, size.Length);
            // The flag is tested on the complemented byte, so inversion runs when bit 0x20 of the
            // stored byte is clear.
            if ((buffer & 0x0020) != 0)
            {
                for (int i = 0; i < size.Length; i++)
                {
                    size[i] = (byte)~size[i];
                }
            }
            return size;
        }
    }
}

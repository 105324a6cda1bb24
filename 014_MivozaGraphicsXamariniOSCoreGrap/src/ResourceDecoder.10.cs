/*
 * Turns an embedded resource stream into a byte array. It skips three bytes and inverts the
 * fourth. When bit 0x20 of that inverted byte is set, that is when the stored byte has it clear,
 * it inverts every remaining byte before returning them.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    class ResourceDecoder
    {
        #region Public **Static *Methods

        internal static byte[] Decode(long key, System.IO.Stream stream)
        {
            for (int index = 1; index < 4; index++)
            {
                int skipped = stream.ReadByte();
            }
            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;

            byte[] buffer = new byte[stream.Length - stream.Position];

            int bytesRead = stream.Read(buffer, 0, buffer.Length);

            if ((flags & 0x20) != 0)
            {
                for (int n = 0; n < buffer.Length; n++)
                {
                    buffer[n] = (byte)~buffer[n];
                }
            }

            return buffer;
        }

        #endregion Public **Static *Methods
    }
}

/*
 * Turns the rest of a stream into a byte array after skipping a short header, using one flag byte
 * to decide whether every payload byte is bit-inverted.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Serializers;
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class LineScope
    {
        /// <summary>
        /// The key argument is not read. The buffer is sized from Length minus Position, so the
        /// stream must support both.
        /// </summary>
        internal static byte[] QuoteCommand(long key, Stream stream)
        {
            // The loop runs for index 1 to 3, which skips three bytes.
            for (int index = 1; index < 4; index++)
            {
                stream.ReadByte();
            }

            ushort result = 0;

            result = (ushort)stream.ReadByte();
            result = (ushort)~result;

            var buffer = new byte[stream.Length - stream.Position];
            stream.Read(buffer, 0, buffer.Length);

            // The flag is inverted first, so 0x20 tests a bit that was clear in the stream. For
            // example, a stored 0xDF becomes 0xFF20, and the payload is then inverted. At end of
            // stream ReadByte gives -1, which becomes 0 after inversion, so nothing is inverted.
            if ((result & 0x20) != 0)
            {
                for (int index = 0; index < buffer.Length; index++)
                {
                    buffer[index] = (byte)~buffer[index];
                }
            }

            return buffer;
        }
    }
}

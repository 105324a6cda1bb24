/*
 * Decodes big-endian integers and fixed-point numbers from a Stream. Each reader fills the
 * caller-supplied buffer and combines its bytes with the first byte as the most significant.
 */
using System.IO;

namespace MivaFen.Services
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class PdfNumberReader
    {
        public PdfNumberReader()
        {
        }

        /// <summary>
        /// Returns the next byte as 0 to 255, or -1 at end of stream, as Stream.ReadByte does.
        /// </summary>
        public static int ReadByte(Stream stream)
        {
            return stream.ReadByte();
        }

        /// <summary>
        /// The top two bits form a signed integer part and the low 14 bits a fraction of n/16384.
        /// When bit 15 is set, the integer part is sign-extended. For example, 0x7000 gives 1 +
        /// 0.75 = 1.75, and 0xC000 gives -1.
        /// </summary>
        public static double ReadF2Dot14(Stream stream, byte[] buffer)
        {
            var ticks = ReadUShort(stream, buffer);
            var intPart = (ushort)(ticks >> 14);
            if ((intPart & 0x0002) == 2)
            {
                intPart = (ushort)(intPart | 0xfffe);
            }
            var intShortPart = (short)intPart;
            var result = (intShortPart + (ticks & 0x3fff) / 16384f);
            return result;
        }

        public static uint ReadUInt(Stream stream, byte[] buffer)
        {
            var val = ReadInt(stream, buffer);
            return (uint)val;
        }

        /// <summary>
        /// The buffer must hold at least four bytes; the bytes 0x00 0x01 0x00 0x02 give 65538.
        /// </summary>
        public static int ReadInt(Stream stream, byte[] buffer)
        {
            stream.Read(buffer, 0, 4);
            return (buffer[0] << 24) + (buffer[1] << 16) + (buffer[2] << 8) + (buffer[3]);
        }

        public static uint ReadUInt24(Stream stream, byte[] buffer)
        {
            var count = stream.Read(buffer, 0, 3);
            return ((uint)buffer[0] << 16) + ((uint)buffer[1] << 8) + (uint)buffer[2];
        }

        /// <summary>
        /// Reads a 16.16 value: 0x00018000 gives 98304 / 65536 = 1.5.
        /// </summary>
        public static double ReadFixed(Stream stream, byte[] buffer)
        {
            return (float)ReadUInt(stream, buffer) / 65536f;
        }

        public static ushort ReadUShort(Stream stream, byte[] buffer)
        {
            var count = stream.Read(buffer, 0, 2);
            return (ushort)((buffer[0] << 8) + buffer[1]);
        }

        public static short ReadShort(Stream stream, byte[] buffer)
        {
            var val = ReadUShort(stream, buffer);
            return (short)val;
        }
    }
}

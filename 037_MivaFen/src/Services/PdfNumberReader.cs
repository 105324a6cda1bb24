using System;
using System.IO;

namespace MivaFen.Services
{
    /// <summary>
    /// Contains effectively read methods of numbers and bytes from the stream using buffer.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class PdfNumberReader
    {
        /// <summary>
        /// Initializes new instance of the PdfNumberReader class.
        /// </summary>
        public PdfNumberReader()
        {
        }

        /// <summary>
        /// Reads byte.
        /// </summary>
        /// <param name="stream">Stream from what perform read.</param>
        /// <returns>Byte read.</returns>
        public static int ReadByte(Stream stream)
        {
            return stream.ReadByte();
        }

        /// <summary>
        /// Reads Font file type F2Dot14 data.
        /// </summary>
        /// <param name="stream">Stream from what perform read.</param>
        /// <param name="buffer">Buffer to use for read.</param>
        /// <returns>Data read.</returns>
        public static double ReadF2Dot14(Stream stream, byte[] buffer)
        {
            // F2Dot14 is a signed 2.14 fixed-point value: the top two bits are the integer part
            // and the low 14 bits are the fraction over 16384.
            ushort rawValue = ReadUShort(stream, buffer);
            ushort integerPart = (ushort)(rawValue >> 14);
            if ((integerPart & 0x2) == 0x2)
            {
                // Sign-extends the two-bit integer part, so bits 11 read as -1; for example 0xC000
                // gives -1.0 and 0x7000 gives 1.75.
                integerPart |= 0xFFFE;
            }

            return ((short)integerPart) + (((rawValue & 0x3FFF)) / 16384f);
        }

        /// <summary>
        /// Reads Font file type uint data.
        /// </summary>
        /// <param name="stream">Stream from what perform read.</param>
        /// <param name="buffer">Buffer to use for read.</param>
        /// <returns>Data read.</returns>
        public static uint ReadUInt(Stream stream, byte[] buffer)
        {
            return (uint)ReadInt(stream, buffer);
        }

        /// <summary>
        /// Reads Font file type int data.
        /// </summary>
        /// <param name="stream">Stream from what perform read.</param>
        /// <param name="buffer">Buffer to use for read.</param>
        /// <returns>Data read.</returns>
        public static int ReadInt(Stream stream, byte[] buffer)
        {
            int bytesRead = stream.Read(buffer, 0, 4);

            // Big-endian, as font tables are; the bytes read are not checked, so a short read
            // leaves earlier buffer contents in the result.
            return (buffer[0] << 24) + (buffer[1] << 16) + (buffer[2] << 8) + buffer[3];
        }

        /// <summary>
        /// Reads Font file type UInt24 data.
        /// </summary>
        /// <param name="stream">Stream from what perform read.</param>
        /// <param name="buffer">Buffer to use for read.</param>
        /// <returns>Data read.</returns>
        public static uint ReadUInt24(Stream stream, byte[] buffer)
        {
            stream.Read(buffer, 0, 3);

            return (uint)(((uint)buffer[0] << 16) + ((uint)buffer[1] << 8) + buffer[2]);
        }

        /// <summary>
        /// Reads Font file type Fixed data.
        /// </summary>
        /// <param name="stream">Stream from what perform read.</param>
        /// <param name="buffer">Buffer to use for read.</param>
        /// <returns>Data read.</returns>
        public static double ReadFixed(Stream stream, byte[] buffer)
        {
            int value = ReadInt(stream, buffer);
            // 16.16 fixed point, read signed, so negative Fixed values stay negative;
            // 0x00018000 gives 1.5.
            return value / 0x10000f;
        }

        /// <summary>
        /// Reads Font file type UShort data.
        /// </summary>
        /// <param name="stream">Stream from what perform read.</param>
        /// <param name="buffer">Buffer to use for read.</param>
        /// <returns>Data read.</returns>
        public static ushort ReadUShort(Stream stream, byte[] buffer)
        {
            int bytesRead = stream.Read(buffer, 0, 2);

            // Big-endian; a short read is not detected, and stale buffer bytes are used.
            return (ushort)((buffer[0] << 8) + buffer[1]);
        }

        /// <summary>
        /// Reads Font file type Short data.
        /// </summary>
        /// <param name="stream">Stream from what perform read.</param>
        /// <param name="buffer">Buffer to use for read.</param>
        /// <returns>Data read.</returns>
        public static short ReadShort(Stream stream, byte[] buffer)
        {
            return (short)ReadUShort(stream, buffer);
        }
    }
}

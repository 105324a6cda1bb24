/*
 * Decodes big-endian integers and fixed-point numbers from a stream. Each reader fills the first
 * bytes of a scratch buffer that the caller passes in, which must hold at least four bytes. The
 * signed, unsigned and fixed-point variants are built on top of ReadUShort and ReadInt.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Services
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class PdfNumberReader
    {
        public static int ReadByte(Stream stream)
        {
            return stream.ReadByte();
        }

        /// <summary>
        /// Signed 2.14 value: the top two bits are the integer part and the low 14 bits are a
        /// fraction of 16384. For 0x7000 the integer bits are 1 and the fraction is 0x3000 / 16384
        /// = 0.75, giving 1.75.
        /// </summary>
        public static double ReadF2Dot14(Stream stream, byte[] buffer)
        {
            ushort value = ReadUShort(stream, buffer);
            ushort lowPart = (ushort)(value >> 14);
            // Integer bits 2 or 3 stand for -2 or -1, so the upper bits are set before the short
            // cast. For 0xC000 the bits are 3, which becomes 0xFFFF, i.e. -1.
            if ((lowPart & 0x2) == 0x2)
            {
                lowPart |= 0xfffe;
            }

            return (short)(lowPart) + ((value & 0x3fff) / 16384f);
        }

        public static uint ReadUInt(Stream stream, byte[] buffer)
        {
            return (uint)ReadInt(stream, buffer);
        }

        public static int ReadInt(Stream stream, byte[] buffer)
        {
            stream.Read(buffer, 0, 4);
            return (buffer[0] << 24) + (buffer[1] << 16) + (buffer[2] << 8) + buffer[3];
        }

        public static uint ReadUInt24(Stream stream, byte[] buffer)
        {
            stream.Read(buffer, 0, 3);
            return ((uint)buffer[0] << 16) + ((uint)buffer[1] << 8) + buffer[2];
        }

        public static double ReadFixed(Stream stream, byte[] buffer)
        {
            // A 16.16 value: 0x00018000 is 98304 / 65536 = 1.5.
            return ReadInt(stream, buffer) / 65536f;
        }

        public static ushort ReadUShort(Stream stream, byte[] buffer)
        {
            stream.Read(buffer, 0, 2);
            return (ushort)((buffer[0] << 8) + buffer[1]);
        }

        public static short ReadShort(Stream stream, byte[] buffer)
        {
            return (short)ReadUShort(stream, buffer);
        }
    }
}

/*
 * Reads big-endian integers and fixed-point numbers from a stream into a caller-supplied buffer.
 * The buffer must hold at least four bytes, and each call reuses it.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Services
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfNumberReader
    {
        public static int ReadByte(Stream stream)
        {
            int by = stream.ReadByte();
            return by;
        }

        public static double ReadF2Dot14(Stream stream, byte[] buffer)
        {
            ushort value = ReadUShort(stream, buffer);
            // The top two bits are a signed integer part and the low 14 bits a fraction. 0x7000
            // gives 1 + 0.75 = 1.75, while 0xC000 sets bit 1 of intNumber, is sign-extended to -1
            // and gives -1.0.
            ushort intNumber = (ushort)(value >> 14);
            if ((intNumber & 2) == 2)
            {
                intNumber |= 65534;
            }
            return (short)intNumber + (value & 16383) / 16384.0f;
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
            return (uint)(buffer[0] << 16) + (uint)(buffer[1] << 8) + buffer[2];
        }

        public static double ReadFixed(Stream stream, byte[] buffer)
        {
            // The value is an unsigned 16.16 number, so 0x00018000 gives 1.5.
            return ReadUInt(stream, buffer) / 65536.0f;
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

/*
 * Overrides the integer readers to decode big-endian values from the stream, and every call reuses
 * one 8-byte scratch buffer.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    internal class ServerStack : PartitionList
    {
        internal ServerStack(Stream stream) : base(stream)
        {
            this.buffer = new byte[8];
        }

        internal override short UncheckTemplate()
        {
            activePath.Read(buffer, 0, 2);
            // The high byte comes first: bytes 0x01 0x02 give 258, and 0xFF 0xFF give 65535, which
            // the short cast turns into -1.
            return (short)((buffer[1]) + (buffer[0] * 256));
        }

        internal override ushort AttachServer()
        {
            activePath.Read(buffer, 0, 2);
            return (ushort)((buffer[1]) + (buffer[0] * 256));
        }


        internal override int EnableToolbar()
        {
            activePath.Read(buffer, 0, 4);

            // Int arithmetic wraps here, so a first byte of 0x80 or more yields a negative result.
            return (buffer[3]) + (buffer[2] * 256) +
                (buffer[1] * 256 * 256) +
                (buffer[0] * 256 * 256 * 256);

        }


        internal override uint DisposeDialog()
        {
            activePath.Read(buffer, 0, 4);

            // Computed in uint, so a first byte of 0x80 or more stays positive; for example, 0x80
            // 0 0 0 gives 2147483648.
            return buffer[3] + buffer[2] * 256u +
                buffer[1] * 256u * 256u +
                buffer[0] * 256u * 256u * 256u;

        }

        private byte[] buffer;
    }
}

/*
 * Reads little-endian 16- and 32-bit integers, signed and unsigned, from the stream held by the
 * base class. It reuses one small buffer for every read.
 */
using System.IO;

namespace MivaFen.Xamarin.Android
{
    class DomainFactory : PartitionHelper
    {
        private byte[] buffer;

        internal DomainFactory(Stream stream)
            : base(stream)
        {       
            this.buffer = new byte[8];
        }

        internal override short UpdateWindow()
        {
            int bytesRead = childReason.Read(this.buffer, 0, 2);
            // Low byte first: bytes 0x34, 0x12 give 0x1234, while bytes 0xFF, 0xFF give 65535,
            // which the cast wraps to -1.
            return (short)(this.buffer[0] + this.buffer[1] * 256);
        }

        internal override ushort FreeBitmap()
        {
            int bytesRead = childReason.Read(this.buffer, 0, 2);
            return (ushort)(this.buffer[0] + this.buffer[1] * 256);
        }

        internal override int CheckDatabase()
        {
            childReason.Read(this.buffer, 0, 4);
            // In the default unchecked context the top byte's product wraps, so bytes FF FF FF FF
            // give -1.
            return this.buffer[0] + this.buffer[1] * 256 + this.buffer[2] * 256 * 256 + this.buffer[3] * 256 * 256 * 256; ;
        }

        internal override uint DisconnectAssistant()
        {
            int bytesRead = childReason.Read(this.buffer, 0, 4);
            // The uint casts keep the sum unsigned, so bytes FF FF FF FF give 4294967295.
            return this.buffer[0] + this.buffer[1] * (uint)256 + this.buffer[2] * (uint)256 * 256 + this.buffer[3] * (uint)256 * 256 * 256; ;
        }
    }
}

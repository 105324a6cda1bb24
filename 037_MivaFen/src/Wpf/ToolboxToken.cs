/*
 * Reads little-endian integers from the base stream by filling a reused 8-byte buffer and
 * combining its bytes, low byte first.
 */
using System.IO;

namespace MivaFen.Wpf;

    internal class ToolboxToken: ConfigInvoker {
        private byte[] buffer;
        internal ToolboxToken(Stream stream): base(stream) {
            this.buffer = new byte[8];
        }
        internal override short UnregisterPane() {
            int read = base.generatorDisposed.Read(this.buffer, 0, 2);
            // For example, bytes FF FF sum to 65535, which the short cast wraps to -1.
            return (short) ((this.buffer[0]) + (this.buffer[1] * 256));
        }
        internal override ushort DisposeMemory() {
            int read = base.generatorDisposed.Read(this.buffer, 0, 2);
            return (ushort) ((this.buffer[0]) + (this.buffer[1] * 256));
        }
        internal override int CloseDomain() {
            base.generatorDisposed.Read(this.buffer, 0, 4);
            // The top byte's product can pass int's range, which in the default unchecked context
            // wraps, so FF FF FF FF gives -1 here.
            return (this.buffer[0]) + (this.buffer[1] * 256) + (this.buffer[2] * 256 * 256) + (this.buffer[3] * 256 * 256 * 256);
        }
        internal override uint SelectDatabase() {
            int read = base.generatorDisposed.Read(this.buffer, 0, 4);
            return (uint) ((this.buffer[0]) + (this.buffer[1] * 256) + (this.buffer[2] * 256 * 256) + (this.buffer[3] * 256 * 256 * 256));
        }
    }

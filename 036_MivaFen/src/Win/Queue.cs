/*
 * Reads little-endian 16- and 32-bit integers from the inherited wrapperSet into a scratch buffer,
 * assembling each value by shifting byte k left by 8·k bits.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Win
{
    /// <summary>
    ///  以小端字节序读取整数。
    /// </summary>
    internal class Queue : PartitionManager
    {
        /// <summary>
        /// Allocated once per reader and reused by every read; only the first 2 or 4 bytes are
        /// used.
        /// </summary>
        private byte[] buffer;

        internal Queue(Stream stream)
            : base(stream)
        {
            this.buffer = new byte[8];
        }

        internal override short SortTeltanex()
        {
            int bytesRead = wrapperSet.Read(buffer, 0, 2);

            // Bytes 34 12 give 0x1234; FF FF gives -1 after the cast.
            return (short)((buffer[0] << 0) |
                           (buffer[1] << 8));
        }

        internal override ushort CloneStore()
        {
            int bytesRead = wrapperSet.Read(buffer, 0, 2);

            return (ushort)((buffer[0] << 0) |
                            (buffer[1] << 8));
        }

        internal override int SearchQueue()
        {
            int bytesRead = wrapperSet.Read(buffer, 0, 4);

            // Bytes 78 56 34 12 give 0x12345678; the top byte shifted by 24 sets the sign bit.
            return (int)((buffer[0] << 0) |
                         (buffer[1] << 8) |
                         (buffer[2] << 16) |
                         (buffer[3] << 24));
        }

        internal override uint InsertOutline()
        {
            int bytesRead = wrapperSet.Read(buffer, 0, 4);

            return (uint)((buffer[0] << 0) |
                          (buffer[1] << 8) |
                          (buffer[2] << 16) |
                          (buffer[3] << 24));
        }
    }
}

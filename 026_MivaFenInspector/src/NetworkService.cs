using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// The byte buffer the LZW coder (LzwCodec) writes its codes into, over the output stream:
    /// the buffer, its size, the write position, and the number of bytes ready to go out, which
    /// AttachDrive writes to the stream.
    /// </summary>
    internal class NetworkService
    {
        private const int BufferSize = 4096;

        private Stream output;

        internal byte[] lineAvailable;
        internal int managerInitialized;
        internal int activeMessage;
        internal int lastPropStore;

        internal NetworkService(Stream output)
        {
            this.output = output;
            this.lineAvailable = new byte[BufferSize];
            this.managerInitialized = BufferSize;
        }

        /// <summary>
        /// Writes the first lastPropStore bytes of the buffer to the output stream.
        /// </summary>
        internal void AttachDrive()
        {
            this.output.Write(this.lineAvailable, 0, this.lastPropStore);
        }
    }
}

using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// The byte buffer the LZW coder (LzwCodec) writes its codes into, over the output stream:
    /// the buffer, its size, the write position, and the number of bytes ready to go out, which
    /// Flush writes to the stream.
    /// </summary>
    internal class LzwDataBuffer
    {
        private const int BufferSize = 4096;

        private Stream output;

        internal byte[] Data;
        internal int Size;
        internal int Position;
        internal int Count;

        internal LzwDataBuffer(Stream output)
        {
            this.output = output;
            this.Data = new byte[BufferSize];
            this.Size = BufferSize;
        }

        /// <summary>
        /// Writes the first Count bytes of the buffer to the output stream.
        /// </summary>
        internal void Flush()
        {
            this.output.Write(this.Data, 0, this.Count);
        }
    }
}

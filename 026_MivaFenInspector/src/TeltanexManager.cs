using System;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Base of the part's in-memory streams (EditorHelper over one array, DirectoryContext and
    /// CommandQueue over blocks, FileToken, ...): a Stream that can also look at the next byte
    /// (Peek), copy itself out (WriteTo, DetachVector), clone itself (SelectProcess) and pass its
    /// bytes through a filter into a new stream (BuildBitmap).
    /// </summary>
    public abstract class TeltanexManager : Stream
    {
        /// <summary>
        /// The next byte without moving past it, or -1 at the end.
        /// </summary>
        public abstract int Peek();

        /// <summary>
        /// Writes every byte of this stream, from the start, to the given stream.
        /// </summary>
        public virtual void WriteTo(Stream stream)
        {
            byte[] data = DetachVector();
            stream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// A copy that reads the same bytes from its own position.
        /// </summary>
        public virtual TeltanexManager SelectProcess()
        {
            return new EditorHelper(DetachVector());
        }

        /// <summary>
        /// All bytes of the stream, read from the start; the position is left as it was.
        /// </summary>
        public virtual byte[] DetachVector()
        {
            long position = Position;
            Position = 0;
            byte[] data = new byte[Length];
            int offset = 0;
            while (offset < data.Length)
            {
                int read = Read(data, offset, data.Length - offset);
                if (read <= 0)
                {
                    break;
                }
                offset += read;
            }
            Position = position;
            return data;
        }

        /// <summary>
        /// Passes the stream's bytes through the filter into a new stream, as DirectoryContext does
        /// block by block.
        /// </summary>
        public virtual TeltanexManager BuildBitmap(QueueDictionary lineAvailable, int managerInitialized, int activeMessage)
        {
            DirectoryContext result = new DirectoryContext();
            lineAvailable.SelectProcess(managerInitialized, activeMessage);
            byte[] data = DetachVector();
            lineAvailable.DetachVector(data, 0, data.Length, result);
            lineAvailable.BuildBitmap(result);
            return result;
        }
    }
}

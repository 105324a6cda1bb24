using MivaFen.Core.Cos;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Core
{
    /// <summary>
    /// Represents a PDF stream.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class PdfStream : Stream
    {
        /// <summary>
        /// Initializes a new instance of the stream.
        /// </summary>
        public PdfStream()
        {
        }

        /// <summary>
        /// Returns the next byte in the stream without advancing the position.
        /// </summary>
        /// <returns>The next byte in the stream, or -1 if at the end of the stream.</returns>
        public virtual int Peek()
        {
            // The base stream has no lookahead and reports end of stream; derived streams that can
            // peek must override this.
            return -1;
        }

        /// <summary>
        /// Writes the full contained of this stream to the provided stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        public virtual void WriteTo(Stream stream)
        {

        }

        /// <summary>
        /// Clone this stream.
        /// </summary>
        /// <returns>The clone of this stream.</returns>
        public virtual PdfStream Clone()
        {
            // The base returns null rather than a copy, so callers of Clone must handle null when
            // a derived stream does not override it.
            return null;
        }

        /// <summary>
        /// Converts this stream into an array.
        /// </summary>
        /// <returns>A byte array.</returns>
        public virtual byte[] ToArray()
        {
            // As with Clone, the base yields null, not an empty array.
            return null;
        }
    }
}

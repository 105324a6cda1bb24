using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Base for read-only seekable streams over a rendering surface; writes and length changes are
    /// ignored.
    /// </summary>
    internal abstract class MethodAttribute: PdfStream
    {
        /// <summary>
        ///     The rendering surface instance.
        /// </summary>
        protected PdfRenderingSurface variableCache;
        /// <summary>
        ///     The stream length.
        /// </summary>
        protected long syncObjectDisposed;
        /// <summary>
        ///     The current possition inside the stream.
        /// </summary>
        protected long nodeCache;

        /// <summary>
        ///     Creates new instance of the class.
        /// </summary>
        /// <param name="parentSurface">Parent rendring surface.</param>
        internal MethodAttribute(PdfRenderingSurface parentSurface)
        {
            variableCache = parentSurface;
            nodeCache = 0;
        }

        internal PdfRenderingSurface ViewAssembly
        {
            get { return variableCache; }
        }

        ///<summary>
        ///        When overridden in a derived class, gets the length in bytes of the stream.
        /// </summary>
        /// <filterpriority>1</filterpriority>
        public override long Length
        {
            get { return syncObjectDisposed; }
        }

        ///<summary>
        ///        When overridden in a derived class, gets or sets the position within the current stream.
        /// </summary>
        /// <returns>
        ///     The current position within the stream.
        /// </returns>
        /// <filterpriority>1</filterpriority>
        public override long Position
        {
            get { return nodeCache; }
            // Ignored while the length is zero; values above the length are clamped, but negative
            // values are not.
            set
            {
                if (syncObjectDisposed > 0)
                {
                    nodeCache = value > syncObjectDisposed ? syncObjectDisposed : value;
                }
            }
        }

        /// <summary>
        ///     Returns true.
        /// </summary>
        /// <returns>
        ///     Returns true.
        /// </returns>
        /// <filterpriority>1</filterpriority>
        public override bool CanRead
        {
            get { return true; }
        }

        /// <summary>
        ///     Returns false.
        /// </summary>
        /// <returns>
        ///     Returns false.
        /// </returns>
        /// <filterpriority>1</filterpriority>
        public override bool CanWrite
        {
            get { return false; }
        }

        /// <summary>
        ///     Returns true.
        /// </summary>
        /// <returns>
        ///     Returns true.
        /// </returns>
        /// <filterpriority>1</filterpriority>
        public override bool CanSeek
        {
            get { return true; }
        }

        /// <summary>
        ///     Not supported.
        /// </summary>
        /// <returns>
        ///     -1
        /// </returns>
        /// <filterpriority>1</filterpriority>
        public override int ReadByte()
        {
            // Always -1, so byte-by-byte reading reports end of stream at once.
            return -1;
        }

        /// <summary>
        ///     Not Supported
        /// </summary>
        /// <param name="buffer">
        ///     An array of bytes. This method copies <paramref name="count"/> bytes from <paramref name="buffer"/>
        ///     to the current stream.
        /// </param>
        /// <param name="offset">The zero-based byte offset in <paramref name="buffer"/> at which to begin copying bytes to the current stream.</param>
        /// <param name="count">The number of bytes to be written to the current stream.</param>
        /// <filterpriority>1</filterpriority>
        public override void Write(byte[] buffer, int offset, int count)
        {
        }

        /// <summary>
        ///     Not Supported.
        /// </summary>
        /// <param name="value">
        ///     The byte value to write.
        /// </param>
        public override void WriteByte(byte value)
        {
        }

        ///<summary>
        ///        Not supported.
        /// </summary>
        /// <param name="value">The desired length of the current stream in bytes.</param>
        /// <filterpriority>1</filterpriority>
        public override void SetLength(long value)
        {
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <filterpriority>1</filterpriority>
        public override void Flush()
        {
        }

        ///<summary>
        ///        When overridden in a derived class, sets the position within the current stream.
        /// </summary>
        /// <returns>
        ///     The new position within the current stream.
        /// </returns>
        /// <param name="offset">A byte offset relative to the <paramref name="origin"/> parameter.</param>
        /// <param name="origin">A value of type <see cref="T:System.IO.SeekOrigin"/> indicating the reference point used to obtain the new position.</param>
        /// <filterpriority>1</filterpriority>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    nodeCache = offset;
                    break;
                case SeekOrigin.Current:
                    nodeCache += offset;
                    break;
                case SeekOrigin.End:
                    // Offset from End is added to the length, so a negative offset moves toward the
                    // start.
                    nodeCache = syncObjectDisposed + offset;
                    break;
            }

            // Seeking is clamped to the range 0 to Length.
            if (nodeCache < 0) nodeCache = 0;
            if (nodeCache > syncObjectDisposed) nodeCache = syncObjectDisposed;

            return nodeCache;
        }

        ///<summary>
        ///        Not supported.
        /// </summary>
        /// <returns>
        ///     -1
        /// </returns>
        /// <filterpriority>1</filterpriority>
        public override int Peek()
        {
            return -1;
        }
    }
}

/*
 * Abstract read-only, seekable stream over a rendering surface, holding the total length in
 * userDataHandle and the read position in logInitialized. Subclasses assign the length and supply
 * Read. Write, WriteByte, SetLength and Flush do nothing, and ReadByte and Peek return -1, so data
 * comes out only through a subclass's Read.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal abstract class FileDesigner : PdfStream
    {
        /// <summary>
        /// The surface the stream reads from, exposed through DisableSymbol.
        /// </summary>
        protected PdfRenderingSurface valuesID;
        /// <summary>
        /// Total number of bytes the stream yields; it stays zero until a subclass assigns it.
        /// </summary>
        protected long userDataHandle;
        /// <summary>
        /// Current read offset, starting at 0 and moved by reads, Position and Seek.
        /// </summary>
        protected long logInitialized;

        internal FileDesigner(PdfRenderingSurface surface)
        {
            valuesID = surface;
            logInitialized = 0;
        }

        internal PdfRenderingSurface DisableSymbol
        {
            get
            {
                return valuesID;
            }
        }

        public override long Length
        {
            get
            {
                return userDataHandle;
            }
        }

        public override long Position
        {
            get
            {
                return logInitialized;
            }

            // With a length of 0 the assignment is ignored. Otherwise, values beyond the length
            // are clamped to it, while negative values are stored as given.
            set
            {
                if (userDataHandle > 0)
                {
                    logInitialized = (value > userDataHandle) ? userDataHandle : value;
                }
            }
        }

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return true;
            }
        }

        public override int ReadByte()
        {
            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
        }

        public override void WriteByte(byte value)
        {
        }

        public override void SetLength(long value)
        {
        }

        public override void Flush()
        {
        }

        /// <summary>
        /// After the move, the position is clamped to the range 0 to Length. On a 100-byte stream,
        /// Seek(30, Current) from 90 gives 100, and Seek(-5, Begin) gives 0.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    logInitialized = offset;
                    break;

                case SeekOrigin.Current:
                    logInitialized += offset;
                    break;

                case SeekOrigin.End:
                    // For SeekOrigin.End the offset is added to the end, so an
                    // offset of -2 puts the position at Length - 2.
                    logInitialized = userDataHandle + offset;
                    break;
            }

            if (logInitialized < 0)
            {
                logInitialized = 0;
            }

            if (logInitialized > userDataHandle)
            {
                logInitialized = userDataHandle;
            }

            return logInitialized;
        }

        public override int Peek()
        {
            return -1;
        }
    }
}

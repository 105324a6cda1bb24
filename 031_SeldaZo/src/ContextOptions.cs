/*
 * Base for read-only seekable streams over a rendering surface. Subclasses set parentAddress to
 * the byte length and implement Read, while this class keeps the read position in syncObjectLength
 * and holds it between 0 and Length. Writes, SetLength and Flush do nothing, and ReadByte and Peek
 * always report end of stream.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal abstract class ContextOptions : PdfStream
    {
        protected PdfRenderingSurface currentManager;
        /// <summary>
        /// parentAddress is the stream length and syncObjectLength the current position; both stay
        /// zero until a subclass sets the length.
        /// </summary>
        protected long parentAddress, syncObjectLength;

        internal ContextOptions(PdfRenderingSurface surface)
        {
            currentManager = surface;
            syncObjectLength = 0;
        }

        internal PdfRenderingSurface ReduceDirectory
        {
            get { return currentManager; }
        }

        public override long Length
        {
            get { return parentAddress; }
        }

        public override long Position
        {
            get { return syncObjectLength; }
            // Values above Length are clamped to Length; while Length is zero the setter leaves
            // the position unchanged.
            set
            {
                if (parentAddress > 0)
                {
                    syncObjectLength = value > parentAddress ? parentAddress : value;
                }
            }
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override int ReadByte()
        {
            return -1; //EOF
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
        /// The result is clamped to 0..Length, e.g. with Length 100, Seek(-10, End) gives 90 and a
        /// following Seek(50, Current) gives 100 rather than 140.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    syncObjectLength = offset;
                    break;
                case SeekOrigin.Current:
                    syncObjectLength += offset;
                    break;
                case SeekOrigin.End:
                    syncObjectLength = parentAddress + offset;
                    break;
            }

            if (syncObjectLength < 0)
            {
                syncObjectLength = 0;
            }

            if (syncObjectLength > parentAddress)
            {
                syncObjectLength = parentAddress;
            }

            return syncObjectLength;
        }

        public override int Peek()
        {
            return -1; //EOF
        }
    }
}

/*
 * Read-only, seekable base stream over a rendering surface; it keeps the surface together with a
 * length and position that derived readers set and move forward. Write, WriteByte, SetLength and
 * Flush do nothing, and ReadByte and Peek always return -1, so bytes can only be read through a
 * derived Read. Seek clamps the position to 0..length. The Position setter caps values at length
 * and does nothing while length is 0.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Represents a read only stream over a rendering surface.
    /// </summary>
    internal abstract class RenderingSurfaceStream : PdfStream
    {
        protected PdfRenderingSurface surface;
        /// <summary>
        /// Set by the derived stream, for example from the surface size; it stays 0 until then.
        /// </summary>
        protected long length;
        protected long position;

        internal RenderingSurfaceStream(PdfRenderingSurface surface)
        {
            this.surface = surface;
            this.position = 0L;
        }

        internal PdfRenderingSurface Surface
        {
            get { return surface; }
        }

        public override long Length
        {
            get { return length; }
        }

        public override long Position
        {
            get { return position; }
            set
            {
                // While length is 0, any assignment is ignored, and larger values are capped at
                // length.
                if (length > 0L)
                {
                    position = value > length ? length : value;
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

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    position = offset;
                    break;
                case SeekOrigin.Current:
                    position += offset;
                    break;
                case SeekOrigin.End:
                    // With End as the origin, a negative offset moves backwards from the end.
                    position = length + offset;
                    break;
            }

            if (position < 0L)
            {
                position = 0L;
            }

            if (position > length)
            {
                position = length;
            }

            return position;
        }

        public override int Peek()
        {
            return -1;
        }
    }
}

/*
 * Base class for read-only, seekable streams over a rendering surface. Derived classes set length
 * and supply Read; this class keeps position within 0 to length. Writing, SetLength and Flush do
 * nothing, and ReadByte and Peek always return -1.
 */
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal abstract class StubManager : PdfStream
    {
        protected PdfRenderingSurface surface;
        protected long length;
        protected long position;

        internal StubManager(PdfRenderingSurface surface)
            :base()
        {
            this.surface = surface;
            this.position = 0;
        }

        internal PdfRenderingSurface UncheckAddin
        {
            get { return this.surface; }
        }

        public override long Length
        {
            get { return this.length; }
        }

        public override long Position
        {
            get{ return this.position; }
            set
            {
                // The setter does nothing while length is 0 or less. Only the upper bound is
                // enforced here; Seek clamps at both ends.
                if (this.length > 0)
                {
                    this.position = value <= this.length ? value : this.length;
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

        /// <summary>
        /// Single-byte reads always report end of stream; data is reached only through Read.
        /// </summary>
        public override int ReadByte()
        {
            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // not supported
        }

        public override void WriteByte(byte value)
        {
            // not supported
        }

        public override void SetLength(long value)
        {
            // not supported
        }

        public override void Flush()
        {
            // not supported
        }

        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            switch (origin)
            {
                case System.IO.SeekOrigin.Begin:
                    this.position = offset;
                    break;
                case System.IO.SeekOrigin.Current:
                    this.position += offset;
                    break;
                case System.IO.SeekOrigin.End:
                    // Offset is added to the end here, so a negative offset moves before the
                    // end.
                    this.position = this.length + offset;
                    break;
            }

            // Clamps to 0..length; with length 100, End with offset -10 gives 90 and End with
            // offset +5 gives 100.
            if (this.position < 0)
            {
                this.position = 0;
            }
            if (this.position > this.length)
            {
                this.position = this.length;
            }

            return this.position;
        }

        public override int Peek()
        {
            return -1;
        }

    }
}

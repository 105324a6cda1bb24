/*
 * Abstract read-only stream over a rendering surface, where count holds the number of readable
 * bytes. Position and Seek keep the position between 0 and count. Write, WriteByte, SetLength and
 * Flush do nothing, and ReadByte and Peek always return -1.
 */
using MivaFen.Core;
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal abstract class VectorSite : PdfStream
    {
        protected PdfRenderingSurface surf;
        protected long count;
        protected long position;

		internal VectorSite(PdfRenderingSurface surf)
		{
			this.surf = surf;
			position = 0;
		}

        internal PdfRenderingSurface Surface { get { return surf; } }

        public override long Length
        {
            get
            {
                return (count);
            }
        }

        public override long Position
        {
            get
            {
                return (position);
            }
            set
            {
                // When count is 0 the assignment is ignored. Values above count are cut to count.
                if (count > 0)
                    this.position = (value > count) ? count : value;
            }
        }

        public override bool CanRead
        {
            get { return (true); }
        }

        public override bool CanWrite
        {
            get { return (false); }
        }

        public override bool CanSeek
        {
            get { return (true); }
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
                    this.position = offset;
                    break;
                case SeekOrigin.Current:
                    this.position += offset;
                    break;
                case SeekOrigin.End:
                    // With End, a negative offset moves backwards from the end, as in
                    // Stream.Seek.
                    this.position = count + offset;
                    break;
            }
            // The clamp after the switch keeps the result within [0, count]. With count 100,
            // Seek(-10, End) gives 90; a following Seek(50, Current) gives 140, which is cut to
            // 100.
            if (this.position < 0)
                this.position = 0;
            if (this.position > this.count)
                this.position = this.count;

            return (position);
        }

        public override int Peek()
        {
            return (-1);
        }
    }
}

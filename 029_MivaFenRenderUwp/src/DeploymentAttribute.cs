/*
 * Base for read-only streams over a rendering surface. currentUrl holds the length and filterSet
 * the read position. Derived classes such as OptionsEditor set the length and supply Read.
 * Writing, flushing and resizing do nothing, and ReadByte and Peek always return -1, so only block
 * reads yield data.
 */
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal abstract class DeploymentAttribute : PdfStream
    {
        protected PdfRenderingSurface childLock;
        protected long currentUrl;
        protected long filterSet;

        internal DeploymentAttribute(PdfRenderingSurface surface)
        {
            childLock = surface;
            filterSet = 0;
        }

        internal PdfRenderingSurface AddDomain
        {
            get { return childLock; }
        }

        public override long Length
        {
            get { return currentUrl; }
        }

        public override long Position
        {
            get { return filterSet; }
            // Assignments are ignored while the length is zero, and a value past the end is
            // clamped; for example, with Length 100 a value of 150 gives 100.
            set
            {
                if (currentUrl > 0)
                    filterSet = (value <= currentUrl) ? value : currentUrl;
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

        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            // Seek clamps the result to 0..Length. For example, with Length 100, Seek(-10, End)
            // gives 90, and a further Seek(50, Current) gives 140, which is clamped to 100.
            switch (origin)
            {
                case System.IO.SeekOrigin.Begin: filterSet = offset; break;
                case System.IO.SeekOrigin.Current: filterSet += offset; break;
                case System.IO.SeekOrigin.End: filterSet = currentUrl + offset; break;
            }

            if (filterSet < 0) filterSet = 0;
            if (filterSet > currentUrl) filterSet = currentUrl;

            return filterSet;
        }

        public override int Peek()
        {
            return -1;
        }
    }
}

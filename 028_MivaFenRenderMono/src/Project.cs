/*
 * Abstract read-only, seekable stream base that holds a PDF rendering surface and tracks a length
 * and a position. The position is kept within that length. Writes, flushing and resizing do
 * nothing. Nothing here assigns valuesInitialized, so Length stays 0 unless a derived class sets
 * it.
 */
namespace MivaFen.Render.Mono
{
    using System.Collections.Concurrent;
    using MivaFen.Rendering.Core;

    using System.IO;
    using MivaFen.Core;

    internal abstract class Project : PdfStream
    {
        protected MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface activeMessage;

        /// <summary>
        /// Reported as Length and used as the upper bound for Position and Seek.
        /// </summary>
        protected long valuesInitialized;

        /// <summary>
        /// Current position, starting at 0.
        /// </summary>
        protected long lastLog;

        internal Project(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface)
        {
            activeMessage = surface;
            lastLog = 0;
        }

        internal MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface HideBitmap
        {
            get { return activeMessage; }
        }

        public override long Length
        {
            get
            {
                return valuesInitialized;
            }
        }

        public override long Position
        {
            get
            {
                return lastLog;
            }
            set
            {
                // While the length is 0, assignments are ignored. Otherwise values above the
                // length are cut to it.
                if (valuesInitialized > 0)
                {
                    lastLog = (value <= valuesInitialized) ? value : valuesInitialized;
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
        /// Always reports end of stream, whatever the position.
        /// </summary>
        public override int ReadByte()
        {
            return -1;
        }

        /// <summary>
        /// Input is discarded, matching CanWrite being false.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        { }

        public override void WriteByte(byte value)
        { }

        public override void SetLength(long value)
        { }

        public override void Flush()
        { }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    lastLog = offset;
                    break;
                case SeekOrigin.Current:
                    lastLog += offset;
                    break;
                case SeekOrigin.End:
                    lastLog = valuesInitialized + offset;
                    break;
            }

            // Results are clamped to 0 through the length. For example, with length 100 and
            // position 40, Seek(-50, Current) gives -10, which becomes 0. Seek(20, End) gives 120,
            // which becomes 100.
            if (lastLog < 0)
            {
                lastLog = 0;
            }

            if (lastLog > valuesInitialized)
            {
                lastLog = valuesInitialized;
            }

            return lastLog;
        }

        public override int Peek()
        {
            return -1;
        }
    }
}

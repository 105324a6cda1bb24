/*
 * Base for read-only streams over a rendering surface's pixels. Subclasses set the total length in
 * firstWindow and advance currentSession as they read. This class supplies the positioning and
 * turns every write, flush and single-byte read into a no-op or -1.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal abstract class ConfigSettings : PdfStream
    {
        protected PdfRenderingSurface idCollection;

        /// <summary>
        /// Stream length in bytes, set by each subclass. While it is zero, Position ignores
        /// assignments.
        /// </summary>
        protected long firstWindow;
        protected long currentSession;

        internal ConfigSettings(PdfRenderingSurface surface)
        {
            idCollection = surface;
            currentSession = 0;
        }

        public override long Length
        {
            get
            {
                return firstWindow;
            }
        }

        public override long Position
        {
            get
            {
                return currentSession;
            }
            set
            {
                // Values past the end are cut to the length, so setting Position to 50 on a
                // 12-byte stream gives 12.
                if (firstWindow > 0)
                    currentSession = value > firstWindow ? firstWindow : value;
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

        /// <summary>
        /// Always reports end of stream, so callers must use Read to get data.
        /// </summary>
        public override int ReadByte()
        {
            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count) { }

        public override void WriteByte(byte value) { }

        public override void SetLength(long value) { }

        public override void Flush() { }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    currentSession = offset;
                    break;
                case SeekOrigin.Current:
                    currentSession += offset;
                    break;
                case SeekOrigin.End:
                    // From the end, a negative offset moves back toward the start, which is the
                    // usual SeekOrigin.End meaning.
                    currentSession = firstWindow + offset;
                    break;
            }
            // Whatever the origin, the result is clamped to 0..length. On a 12-byte stream,
            // Seek(-4, End) gives 8, Seek(-20, Current) gives 0 and Seek(30, Begin) gives 12.
            if (currentSession < 0)
                currentSession = 0;
            if (currentSession > firstWindow)
                currentSession = firstWindow;

            return currentSession;
        }

        public override int Peek()
        {
            return -1;
        }
    }
}

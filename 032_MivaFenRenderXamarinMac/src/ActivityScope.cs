/*
 * Exposes a rendering surface as a read-only, seekable stream whose bytes come from a subclass's
 * Read. A subclass constructor sets the length field, and the position field starts at zero. Seek
 * clamps the position into 0..length, so a subclass Read can use it directly as a byte index.
 * Write, SetLength and Flush do nothing, and the single-byte ReadByte and Peek always report end
 * of data.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal abstract class ActivityScope : PdfStream
    {
        /// <summary>
        /// Source surface; subclasses cast it to their concrete surface type before reading its
        /// bitmap.
        /// </summary>
        protected PdfRenderingSurface handlerInitialized;
        /// <summary>
        /// Stream length in bytes; it stays 0 unless a subclass constructor sets it.
        /// </summary>
        protected long activeKeywords;
        protected long previousNames;

        internal ActivityScope(PdfRenderingSurface surface)
        {
            handlerInitialized = surface;
            previousNames = 0;
        }

        internal PdfRenderingSurface ChangePage
        {
            get { return handlerInitialized; }
        }

        public override long Length
        {
            get { return activeKeywords; }
        }

        public override long Position
        {
            get { return previousNames; }
            set
            {
                // With zero length the assignment is ignored; otherwise a value past the end is
                // cut down to the length.
                if (activeKeywords > 0)
                    previousNames = (value > activeKeywords) ? activeKeywords : value;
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
                    previousNames = offset;
                    break;
                case SeekOrigin.Current:
                    previousNames += offset;
                    break;
                case SeekOrigin.End:
                    previousNames = activeKeywords + offset;
                    break;
            }
            // Clamp into 0..length; e.g. with length 100, Seek(-10, End) gives 90 and Seek(50,
            // End) gives 100.
            if (previousNames < 0) previousNames = 0;
            if (previousNames > activeKeywords) previousNames = activeKeywords;
            return previousNames;
        }

        public override int Peek()
        {
            return -1;
        }
    }
}

/*
 * Base for read-only streams that expose a rendering surface's bytes. Subclasses set
 * filterAvailable to the byte length and implement Read, advancing addressHeader as the read
 * position. This class supplies the seek and position rules and turns every write operation into a
 * no-op, while ReadByte and Peek report end of stream.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal abstract class ConnectionDictionary : PdfStream
    {
        protected PdfRenderingSurface timerInstance;

        /// <summary>
        /// Total byte count reported as Length; it stays zero until a subclass sets it.
        /// </summary>
        protected long filterAvailable;

        /// <summary>
        /// Current read position; Seek keeps it between 0 and filterAvailable.
        /// </summary>
        protected long addressHeader;

        internal ConnectionDictionary(PdfRenderingSurface surface)
        {
            timerInstance = surface;
            addressHeader = 0L;
        }

        internal PdfRenderingSurface DisposeControl => timerInstance;

        public override long Length => filterAvailable;

        public override long Position
        {
            get => addressHeader;
            set
            {
                // While the length is still zero, assignments are ignored; otherwise values past
                // the end are cut down to the length.
                if (filterAvailable > 0L)
                {
                    addressHeader = value > filterAvailable ? filterAvailable : value;
                }
            }
        }

        public override bool CanRead => true;

        public override bool CanSeek => true;

        public override bool CanWrite => false;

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
        /// SeekOrigin.End adds the offset, so a negative offset moves toward the start.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    addressHeader = offset;
                    break;
                case SeekOrigin.Current:
                    addressHeader += offset;
                    break;
                case SeekOrigin.End:
                    addressHeader = filterAvailable + offset;
                    break;
            }
            // The result is clamped to [0, Length], so seeking before the start lands on 0 and
            // past the end lands on Length; e.g. Length 100 with End and offset 20 gives 100.
            if (addressHeader < 0L)
            {
                addressHeader = 0L;
            }
            if (addressHeader > filterAvailable)
            {
                addressHeader = filterAvailable;
            }
            return addressHeader;
        }

        public override int Peek()
        {
            return -1;
        }
    }
}

/*
 * Base for read-only, seekable streams over a rendering surface's pixel bytes. Subclasses set
 * pathAvailable to the byte length in their constructor and implement Read, which advances
 * handler. This class supplies Length, Position and Seek over those two fields. Writing, SetLength
 * and Flush do nothing, and ReadByte and Peek report end of data at any position, so callers must
 * read through Read.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal abstract class ActionSettings : PdfStream
    {
        /// <summary>
        /// The surface whose bytes are streamed; subclasses cast it to their concrete surface type
        /// inside Read.
        /// </summary>
        protected PdfRenderingSurface idInitialized;
        /// <summary>
        /// Total byte count, set by subclasses; Length returns it, and Seek and Position cap at it.
        /// </summary>
        protected long pathAvailable;

        /// <summary>
        /// Current read offset, kept between 0 and pathAvailable by Seek.
        /// </summary>
        protected long handler;

        internal ActionSettings(PdfRenderingSurface surface)
        {
            idInitialized = surface;
            handler = 0;
        }

        internal PdfRenderingSurface SortBookmark
        {
            get
            {
                return idInitialized;
            }
        }

        public override long Length
        {
            get
            {
                return pathAvailable;
            }
        }

        public override long Position
        {
            get
            {
                return handler;
            }
            set
            {
                // While the length is still 0 the assignment is dropped; otherwise values past the
                // end are capped, e.g. 500 on a 100-byte stream gives 100.
                if (pathAvailable > 0)
                {
                    handler = value > pathAvailable ? pathAvailable : value;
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
        /// The End origin adds the offset, so a negative offset moves back from the end.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    handler = offset;
                    break;
                case SeekOrigin.Current:
                    handler += offset;
                    break;
                case SeekOrigin.End:
                    handler = pathAvailable + offset;
                    break;
            }

            // Clamp into [0, Length] after any origin: on a 100-byte stream Seek(-10, End) gives
            // 90, then Seek(50, Current) gives 140, capped to 100.
            if (handler < 0)
            {
                handler = 0;
            }

            if (handler > pathAvailable)
            {
                handler = pathAvailable;
            }

            return handler;
        }

        public override int Peek()
        {
            return -1;
        }
    }
}

/*
 * Base for read-only, seekable streams over a rendering surface. managerHandle holds the length,
 * which subclasses set, and lineCache holds the position, which starts at 0. Writes, SetLength and
 * Flush do nothing, and ReadByte and Peek always return -1, so data can come out only through a
 * subclass's Read.
 */
namespace MivaFen.Render.Mono
{
    using System;
    using System.IO;
    using MivaFen.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    internal abstract class StoreType : PdfStream
    {
        #region fields
        /// <summary>
        /// The surface the stream reads from, also returned by InsertTextFile.
        /// </summary>
        protected PdfRenderingSurface handlerPosition;
        /// <summary>
        /// Total stream length in bytes. It stays 0 unless a subclass sets it.
        /// </summary>
        protected long managerHandle;
        /// <summary>
        /// Current read position, kept between 0 and the length by Seek.
        /// </summary>
        protected long lineCache;
        #endregion

        #region methods
        internal StoreType(PdfRenderingSurface surface)
        {
            handlerPosition = surface;
            lineCache = 0;
        }

        internal PdfRenderingSurface InsertTextFile
        {
            get
            {
                return handlerPosition;
            }
        }

        public override long Length
        {
            get
            {
                return managerHandle;
            }
        }

        public override long Position
        {
            get
            {
                return lineCache;
            }
            set
            {
                // Ignored while the length is 0. Values above the length are clamped to it, but
                // negative values are stored as given.
                if ((managerHandle > 0))
                {
                    lineCache = ((value > managerHandle) ? managerHandle : value);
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

        /// <summary>
        /// Returns -1 even when bytes remain, so callers must use Read.
        /// </summary>
        public override int ReadByte()
        {
            return -1;
        }

        /// <summary>
        /// Accepts writes silently and discards them, even though CanWrite is false.
        /// </summary>
        public override void Write(System.Byte[] buffer, int offset, int count)
        {
            return;
        }

        public override void WriteByte(System.Byte value)
        {
            return;
        }

        public override void SetLength(long value)
        {
            return;
        }

        public override void Flush()
        {
            return;
        }

        /// <summary>
        /// Whatever the origin, the result is clamped to between 0 and the length. With length 30
        /// and position 25, Seek(10, Current) ends at 30.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    lineCache = offset;
                    break;
                case SeekOrigin.Current:
                    lineCache = lineCache + offset;
                    break;
                case SeekOrigin.End:
                    // A SeekOrigin.End offset is added, so a negative offset moves back from
                    // the end.
                    lineCache = managerHandle + offset;
                    break;
            }

            // The lower clamp comes first, so when the length is 0 every seek ends at 0.
            if ((lineCache < 0))
            {
                lineCache = 0;
            }

            if ((lineCache > managerHandle))
            {
                lineCache = managerHandle;
            }

            return lineCache;
        }

        public override int Peek()
        {
            return -1;
        }
        #endregion
    }
}

/*
 * Base for read-only, seekable streams that expose a rendering surface's pixel data. Subclasses
 * set queryID to the data length in bytes and advance containerHeader, the read position, in their
 * Read; every write, flush and length change is ignored.
 */
namespace MivaFen.Render.Win
{
    using System.Collections.Concurrent;
    using System.IO;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Core.Exceptions;
    using MivaFen.Core;
    using MivaFen.Graphics;
    
    internal abstract class DeviceSettings : PdfStream
    {
        protected PdfRenderingSurface wrapperSet;
        /// <summary>
        /// Byte length of the readable data, returned as Length and set by subclass constructors.
        /// </summary>
        protected long queryID;
        /// <summary>
        /// Current read position, which Seek keeps between 0 and queryID.
        /// </summary>
        protected long containerHeader;
        
        internal DeviceSettings(PdfRenderingSurface surface)
        {
            wrapperSet = surface;
            containerHeader = 0;
        }
        
        internal PdfRenderingSurface DisposeFile
        {
            get { return wrapperSet; }
        }
        
        public override long Length
        {
            get { return queryID; }
        }

        
        public override long Position
        {
            get
            {
                return containerHeader;
            }
            set
            {
                // With a zero length the set is ignored; otherwise values past the end are clamped
                // to Length, so 10 becomes 6 when Length is 6.
                if (queryID > 0)
                    containerHeader = value > queryID ? queryID : value;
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
        /// Single-byte reads always report end of stream, as Peek does below.
        /// </summary>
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
        /// End adds offset to the end: offset -2 with length 6 gives 4. The
        /// result is clamped to 0 through Length.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    containerHeader = offset;
                    break;
                case SeekOrigin.Current:
                    containerHeader += offset;
                    break;
                case SeekOrigin.End:
                    containerHeader = queryID + offset;
                    break;
            }
            // Begin and Current results are clamped the same way, so seeking 3 back from position
            // 1 gives 0.
            if (containerHeader < 0)
                containerHeader = 0;
            if (containerHeader > queryID)
                containerHeader = queryID;
            return containerHeader;
        }
        
        public override int Peek()
        {
            return -1;
        }
    }
}

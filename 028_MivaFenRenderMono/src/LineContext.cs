/*
 * Base stream over a rendering surface that can be read and sought but not written. rootTimer is
 * the length in bytes, set by subclass constructors, and nodeInstance is the read position;
 * subclasses share both fields and use them in their Read. Write, WriteByte, SetLength and Flush
 * do nothing, and ReadByte and Peek always return -1, so data comes out through subclass Read
 * calls.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{    
    internal abstract class LineContext : PdfStream
    {
        /// <summary>
        /// The surface whose bitmap subclasses read; they cast it to their concrete surface type.
        /// </summary>
        protected PdfRenderingSurface childFont;
        /// <summary>
        /// Stream length in bytes. It stays 0 until a subclass constructor computes it.
        /// </summary>
        protected long rootTimer;
        /// <summary>
        /// Current read position, starting at 0.
        /// </summary>
        protected long nodeInstance;

        internal LineContext(PdfRenderingSurface renderingSurface)
        {
            this.childFont = renderingSurface;
            this.nodeInstance = 0;
        }

        internal PdfRenderingSurface ConnectIcon
        {
            get
            {
                return this.childFont;
            }
        }

        public override long Length
        {
            get
            {
                return this.rootTimer;
            }
        }

        public override long Position
        {
            get
            {
                return this.nodeInstance;
            }
            set
            {
                // While the length is still 0, setting Position is ignored. Otherwise values past
                // the end are clamped: with length 6, a value of 10 becomes 6.
                if (this.rootTimer > 0)
                {
                    this.nodeInstance = value > this.rootTimer ? this.rootTimer : value;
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
        /// Computes the new position from the origin and then clamps it into 0..Length. With length
        /// 6, End with offset -2 gives 4, and Current with offset -100 gives 0. Any other origin
        /// value leaves the position as it was before clamping.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    {
                        this.nodeInstance = offset;
                        break;
                    }
                case SeekOrigin.Current:
                    {
                        this.nodeInstance += offset;
                        break;
                    }
                case SeekOrigin.End:
                    {
                        this.nodeInstance = this.rootTimer + offset;
                        break;
                    }
            }

            if (this.nodeInstance < 0)
            {
                this.nodeInstance = 0;
            }

            if (this.nodeInstance > this.rootTimer)
            {
                this.nodeInstance = this.rootTimer;
            }

            return this.nodeInstance;
        }

        public override int Peek()
        {
            return -1;
        }
    }
}

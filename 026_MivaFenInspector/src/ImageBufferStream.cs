/*
 * Base for read-only, seekable streams over an image. It holds the image, a length set by
 * subclasses and the current position, and subclasses supply Read. Write, WriteByte, SetLength and
 * Flush do nothing, and ReadByte and Peek always return -1. Seek keeps the position between 0 and
 * the length.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal abstract class ImageBufferStream : TeltanexManager
    {
        protected FormAttribute image;
        protected long length;
        protected long position;

        internal ImageBufferStream(FormAttribute attachmentInfo)
        {
            this.image = attachmentInfo;
            this.position = 0;
        }

        internal FormAttribute Image
        {
            get
            {
                return this.image;
            }
        }

        public override long Length
        {
            get
            {
                return this.length;
            }
        }

        public override long Position
        {
            get
            {
                return this.position;
            }
            set
            {
                // Setting the position is ignored while the length is 0. Only the upper bound is
                // applied here, whereas Seek also clamps at zero.
                if (this.length > 0)
                {
                    this.position = value > this.length ? this.length : value;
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
            // Always reports end of stream, so readers must use Read.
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
        /// For SeekOrigin.End the offset is added to the length, so a negative offset moves
        /// back from the end. The result is clamped to the range 0 to Length.
        /// </summary>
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
                    this.position = this.length + offset;
                    break;
            }

            // With a length of 100, Seek(-200, Current) from 50 gives -150, which becomes 0.
            if (this.position < 0)
            {
                this.position = 0;
            }

            if (this.position > this.length)
            {
                this.position = this.length;
            }

            return this.position;
        }

        public override int Peek()
        {
            // -1 means there is nothing to peek.
            return -1;
        }
    }
}

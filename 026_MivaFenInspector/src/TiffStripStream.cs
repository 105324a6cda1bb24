using System;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Read-only view of one TIFF strip: reads go to the wrapped stream from its current
    /// position and stop after the strip's byte count.
    /// </summary>
    internal class TiffStripStream : Stream
    {
        private Stream input;
        private long length;
        private long position;

        internal TiffStripStream(Stream input, long length)
        {
            this.input = input;
            this.length = length;
        }

        public override bool CanRead => true;

        public override bool CanSeek => false;

        public override bool CanWrite => false;

        public override long Length => this.length;

        public override long Position
        {
            get { return this.position; }
            set { throw new NotSupportedException(); }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            var read = this.input.Read(buffer, offset, (int)Math.Min(count, this.length - this.position));
            this.position += read;
            return read;
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }
    }
}

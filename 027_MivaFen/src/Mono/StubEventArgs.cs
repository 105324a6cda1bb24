/*
 * Exposes a fixed-length window of another stream, beginning at that stream's position at
 * construction; reads are clipped to the window and writes pass straight through.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Mono
{
    internal class StubEventArgs : PdfStream
    {
        private Stream baseStream;

        private long position;

        private long startOffset;

        private long length;

        public override long Length => this.length;

        public override long Position
        {
            get
            {
                return this.position;
            }
            set
            {
                // Values equal to the current position, or at or past length, are ignored without
                // error; otherwise the base stream moves to startOffset plus the value.
                if (value != this.Position && value < this.length)
                {
                    this.position = value;
                    this.baseStream.Seek(this.startOffset + this.position, SeekOrigin.Begin);
                }
            }
        }

        public override bool CanRead => this.baseStream.CanRead;

        public override bool CanWrite => this.baseStream.CanWrite;

        public override bool CanSeek => this.baseStream.CanSeek;

        internal StubEventArgs(Stream stream, long length)
        {
            this.baseStream = stream;
            this.length = length;
            this.position = 0L;
            // The window begins wherever the base stream is positioned now, so callers must
            // position it first.
            this.startOffset = stream.Position;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Clamps count to the bytes left, e.g. position 45 of length 50 reads at most 5; reads
            // assume the base stream still sits at startOffset + position.
            if (this.position + count > this.length)
            {
                count = (int)(this.length - this.position);
            }
            int read = this.baseStream.Read(buffer, offset, count);
            this.position += read;
            return read;
        }

        public override int ReadByte()
        {
            if (this.position < this.length)
            {
                this.position += 1L;
                return this.baseStream.ReadByte();
            }
            return -1;
        }

        /// <summary>
        /// Writes go to the base stream without changing position or length.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            this.baseStream.Write(buffer, offset, count);
        }

        public override void WriteByte(byte value)
        {
            this.baseStream.WriteByte(value);
        }

        /// <summary>
        /// Only the window length changes; the base stream is untouched.
        /// </summary>
        public override void SetLength(long value)
        {
            this.length = value;
        }

        public override void Flush()
        {
            this.baseStream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    this.Position = offset;
                    break;
                case SeekOrigin.Current:
                    this.Position += offset;
                    break;
                case SeekOrigin.End:
                    // For SeekOrigin.End, offset is added to length, so a negative offset
                    // moves back from the end.
                    this.Position = this.length + offset;
                    break;
            }
            // Returns the resulting position, which is unchanged when the setter ignored the
            // target.
            return this.Position;
        }
    }
}

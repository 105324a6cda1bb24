/*
 * Exposes a fixed-length window of another stream as a PdfStream, starting wherever the base
 * stream stood when the window was built. Position and Length are relative to that window. Reads
 * are clipped at the window's end, and seeks become absolute base-stream seeks by adding the start
 * offset. Reads continue from wherever the shared base stream currently stands, so other code must
 * not move it between calls.
 */
using System.IO;

using MivaFen.Core;

namespace MivaFen.Wpf
{
    internal class DomainOptions : PdfStream
    {
        private Stream baseStream;

        private long position;

        /// <summary>
        /// Absolute base-stream offset of window byte 0, captured from stream.Position in the
        /// constructor, so the caller must place the stream at the window start first.
        /// </summary>
        private long startOffset;

        private long length;

        internal DomainOptions(Stream stream, long length)
        {
            this.baseStream = stream;
            this.length = length;
            this.position = 0;
            this.startOffset = stream.Position;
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
                // A seek beyond length is ignored silently, leaving both this position and
                // the base stream where they were.
                if (value != this.Position)
                {
                    if (value <= this.length)
                    {
                        // The base stream is moved to the matching absolute offset. Assigning the
                        // value Position already has skips this, so it cannot bring back in step a
                        // base stream that other code has moved.
                        this.position = value;
                        long offset = this.baseStream.Seek(this.startOffset + this.position, SeekOrigin.Begin);
                    }
                }
            }
        }

        public override bool CanRead
        {
            get
            {
                return this.baseStream.CanRead;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return this.baseStream.CanWrite;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return this.baseStream.CanSeek;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Clip the request to what remains in the window: with length 100 and position 90, a
            // request for 20 becomes 10, and at the end it becomes 0.
            if ((this.position + count) > this.length)
            {
                count = (int)(this.length - this.position);
            }
            int result = this.baseStream.Read(buffer, offset, count);
            this.position += result;
            return result;
        }

        public override int ReadByte()
        {
            if (this.position < this.length)
            {
                // Position advances before the base read, even if the base stream then returns -1.
                this.position++;
                return this.baseStream.ReadByte();
            }
            else
            {
                return -1;
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Writes go through at the base stream's current position and neither move position
            // nor grow length.
            this.baseStream.Write(buffer, offset, count);
        }

        public override void WriteByte(byte value)
        {
            this.baseStream.WriteByte(value);
        }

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
                    this.Position = this.Position + offset;
                    break;
                case SeekOrigin.End:
                    // Here the offset is relative to the end, as in Stream.Seek, so a negative
                    // value moves toward the start.
                    this.Position = this.length + offset;
                    break;
            }
            // Returns the resulting position, which stays unchanged when the target lay beyond
            // length.
            return this.Position;
        }
    }
}

/*
 * Exposes a fixed-length window of a base stream as a PdfStream whose positions count from where
 * the base stream stood at construction. Position and Seek turn window offsets into absolute
 * base-stream seeks. Read and ReadByte stop at the window's length, so callers see a stream that
 * starts at zero.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Uwp
{
    internal class StreamOptions : PdfStream
    {
        private Stream baseStream;
        private long currentPosition;
        private long startOffset;
        private long streamLength;

        internal StreamOptions(Stream stream, long length)
        {
            baseStream = stream;
            streamLength = length;
            currentPosition = 0;
            // The window's zero is the base stream's current position, so the base stream must
            // already sit at the window start; with the base at 100 and length 50, window offset
            // 10 maps to base offset 110.
            startOffset = stream.Position;
        }

        public override long Length
        {
            get { return streamLength; }
        }

        public override long Position
        {
            get
            {
                return currentPosition;
            }
            set
            {
                // Equal values skip the seek, which relies on the base stream having advanced in
                // step with reads made through this wrapper. Values at or beyond streamLength are
                // ignored and leave the position unchanged.
                if (value != Position)
                {
                    if (value < streamLength)
                    {
                        currentPosition = value;
                        long res = baseStream.Seek(startOffset + currentPosition, SeekOrigin.Begin);
                    }
                }
            }
        }

        public override bool CanRead
        {
            get { return baseStream.CanRead; }
        }
        public override bool CanWrite
        {
            get { return baseStream.CanWrite; }
        }
        public override bool CanSeek
        {
            get { return baseStream.CanSeek; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Clamps the request to the window end: at position 45 of a 50-byte window, a request
            // for 10 bytes becomes 5.
            if (currentPosition + count > streamLength)
            {
                count = (int)(streamLength - currentPosition);
            }
            int read = baseStream.Read(buffer, offset, count);
            currentPosition += read;
            return read;
        }

        public override int ReadByte()
        {
            if (currentPosition < streamLength)
            {
                currentPosition++;
                return baseStream.ReadByte();
            }
            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            baseStream.Write(buffer, offset, count);
        }

        public override void WriteByte(byte value)
        {
            baseStream.WriteByte(value);
        }

        public override void SetLength(long value)
        {
            // Only the window length changes; the base stream is not resized.
            streamLength = value;
        }

        public override void Flush()
        {
            baseStream.Flush();
        }
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    Position = offset;
                    break;
                case SeekOrigin.Current:
                    Position = Position + offset;
                    break;
                case SeekOrigin.End:
                    Position = streamLength + offset;
                    break;
            }
            return Position;
        }
    }
}

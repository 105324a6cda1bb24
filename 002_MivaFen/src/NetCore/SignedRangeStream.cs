/*
 * Reads two byte ranges of another stream as one continuous, read-only sequence. Read serves the
 * current range and, when it reaches that range's end within one call, seeks to the next range.
 * GetSignedBytes resets and drains both ranges into one array. It moves the wrapped stream's
 * Position itself, so other reads of that stream in between shift where it continues.
 */
using System;
using System.IO;

namespace MivaFen.NetCore
{
    internal class SignedRangeStream : Stream
    {
        private Stream stream;
        /// <summary>
        /// Laid out as start1, length1, start2, length2; the constructor requires exactly four
        /// values.
        /// </summary>
        private long[] ranges;
        /// <summary>
        /// Tracks which range Read is in: 0, 1, or 2 once both are done.
        /// </summary>
        private int rangeIndex;

        internal SignedRangeStream(Stream stream, long[] ranges)
        {
            if (ranges == null)
            {
                throw new ArgumentNullException("Stream ranges cannot be null.");
            }
            if (ranges.Length != 4)
            {
                throw new ArgumentOutOfRangeException("Only streams with 2 signed ranges are supported.");
            }
            this.stream = stream;
            this.ranges = ranges;
            this.rangeIndex = 0;
            this.stream.Position = ranges[this.rangeIndex];
        }

        internal void Reset()
        {
            rangeIndex = 0;
            stream.Position = ranges[rangeIndex];
        }

        public override long Length
        {
            get { return ranges[1] + ranges[3]; }
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override long Position
        {
            // Position always reads 0 and ignores sets; CanSeek is false.
            get { return 0; }
            set { }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Once both ranges are done, this returns 0, which ends the read loop.
            if (rangeIndex >= ranges.Length / 2)
            {
                return 0;
            }

            // Limits the read to what is left of the current range, measured from the wrapped
            // stream's own Position.
            int readBytes = (int)Math.Min(ranges[2 * rangeIndex] + ranges[2 * rangeIndex + 1] - stream.Position, count);

            int available = stream.Read(buffer, offset, readBytes);

            // This advances by the bytes the underlying Read returned.
            offset += available;

            int total = available;

            // With ranges {0, 100, 150, 50} and count 200, 100 bytes come from the first range,
            // then this seeks to 150 and reads 50 more, returning 150.
            if (available == readBytes && readBytes < count)
            {
                ++rangeIndex;

                if (rangeIndex < ranges.Length / 2)
                {
                    stream.Position = ranges[2 * rangeIndex];

                    readBytes = (int)Math.Min(ranges[2 * rangeIndex] + ranges[2 * rangeIndex + 1] - stream.Position, count - readBytes);

                    available = stream.Read(buffer, offset, readBytes);

                    total += available;
                }
            }

            return total;
        }

        internal byte[] GetSignedBytes()
        {
            // The buffer holds both ranges back to back. Read fills it from the start of the first
            // range until it returns 0, so a short read of the underlying stream leaves no gap.
            byte[] buffer = new byte[ranges[1] + ranges[3]];

            // Reset puts the wrapped stream back at the start of the first range, so the result
            // does not depend on earlier reads.
            Reset();
            int bytesRead = 0, read;
            while ((read = Read(buffer, bytesRead, buffer.Length - bytesRead)) > 0)
            {
                bytesRead += read;
            }

            return buffer;
        }

        public override void Flush()
        {
            throw new NotSupportedException();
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

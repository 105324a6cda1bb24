namespace MivaFen.Wpf
{
    using System;
    using System.IO;

    /// <summary>
    /// Read-only forward stream over two byte ranges of a signed file, given as {start1, length1,
    /// start2, length2}; the gap between them is skipped.
    /// </summary>
    internal class TemplateType : Stream
    {
        private Stream stream;
        private long[] ranges;
        private int rangeIndex;

        internal TemplateType(Stream stream, long[] ranges)
        {
            if(ranges == null)
            {
                throw new ArgumentNullException(AssemblyDesigner.ViewDomain(141996));
            }

            // Exactly two (start, length) pairs are required; Read and Length index entries 0 to
            // 3.
            if(ranges.Length != 4)
            {
                throw new ArgumentOutOfRangeException(AssemblyDesigner.ViewDomain(142055));
            }

            this.stream = stream;
            this.ranges = ranges;
            this.rangeIndex = 0;

            // The underlying stream must be seekable, since reading starts by jumping to the first
            // range.
            stream.Position = ranges[rangeIndex];
        }

        internal void Reset()
        {
            rangeIndex = 0;
            stream.Position = ranges[rangeIndex];
        }

        public override long Length
        {
            // Only the lengths count; for example {0, 100, 150, 50} gives 150 bytes.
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
            // Position always reports 0 and ignores writes, so callers cannot track progress
            // through it.
            get { return 0; }
            set { }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if(rangeIndex >= (ranges.Length / 2))
            {
                return 0;
            }

            // Bytes left in the current range, capped at count; the cast assumes that remainder
            // fits in an int.
            int available = (int)Math.Min(ranges[2 * rangeIndex] + ranges[2 * rangeIndex + 1] - stream.Position, count);
            int headerBytesRead = stream.Read(buffer, offset, available);
            offset += available;

            int totalBytesRead = available;

            // A short first read means the current range is exhausted, so one call may continue
            // into the next range.
            if(available < count)
            {
                rangeIndex++;

                if(rangeIndex < (ranges.Length / 2))
                {
                    stream.Position = ranges[2 * rangeIndex];

                    available = (int)Math.Min(ranges[2 * rangeIndex] + ranges[2 * rangeIndex + 1] - stream.Position,
                        count - available);
                    int iconBytesRead = stream.Read(buffer, offset, available);
                    // The count returned is the requested amount, not what the underlying Read
                    // actually delivered.
                    totalBytesRead += available;
                }
            }
            return totalBytesRead;
        }

        internal byte[] ToArray()
        {
            // Copies both ranges back to back, with the first range assumed to start at offset 0.
            byte[] bytes = new byte[ranges[1] + ranges[3]];

            stream.Seek(0, SeekOrigin.Begin);
            int headerBytesRead = stream.Read(bytes, 0, (int)ranges[1]);

            long offset = stream.Seek(ranges[2], SeekOrigin.Begin);
            stream.Read(bytes, (int)ranges[1], (int)ranges[3]);

            return bytes;
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return -1;
        }

        public override void SetLength(long value)
        {
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
        }
    }
}

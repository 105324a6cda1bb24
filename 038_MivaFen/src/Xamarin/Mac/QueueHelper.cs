namespace MivaFen.Xamarin.Mac
{
    using System;
    using System.IO;

    /// <summary>
    /// Read-only stream over two byte ranges of an underlying stream, skipping the gap between
    /// them.
    /// </summary>
    internal class QueueHelper : Stream
    {
        private Stream addressInstance;
        /// <summary>
        /// Holds start1, length1, start2, length2; exactly four values are required.
        /// </summary>
        private long[] queryHeader;
        private int currentCategory;

        internal QueueHelper(Stream addressInstance, long[] queryHeader)
        {
            if (queryHeader == null)
            {
                throw new ArgumentNullException(FileCollection.DetachQueue(0x229c0));
            }
            if (queryHeader.Length != 4)
            {
                throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(0x229fb));
            }
            this.addressInstance = addressInstance;
            this.queryHeader = queryHeader;
            this.currentCategory = 0;
            // Moves the underlying stream to the start of the first range at construction.
            addressInstance.Position = queryHeader[this.currentCategory];
        }

        internal void JoinPlugin()
        {
            this.currentCategory = 0;
            this.addressInstance.Position = this.queryHeader[this.currentCategory];
        }

        public override long Length
        {
            get
            {
                // Total of both range lengths; the gap is not counted.
                return (this.queryHeader[1] + this.queryHeader[3]);
            }
        }

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        public override long Position
        {
            get
            {
                // Position is reported as zero and cannot be set; readers must not depend on it.
                return 0L;
            }
            set
            {
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (this.currentCategory >= (this.queryHeader.Length / 2))
            {
                return 0;
            }
            // Reads no further than the end of the current range.
            int num = (int) Math.Min((this.queryHeader[2 * this.currentCategory] + this.queryHeader[(2 * this.currentCategory) + 1]) - this.addressInstance.Position, (long) count);
            this.addressInstance.Read(buffer, offset, num);
            offset += num;
            int num2 = num;
            // A short read means the current range ran out, so the rest of the request comes from
            // the next range.
            if (num < count)
            {
                this.currentCategory++;
                if (this.currentCategory < (this.queryHeader.Length / 2))
                {
                    this.addressInstance.Position = this.queryHeader[2 * this.currentCategory];
                    num = (int) Math.Min((this.queryHeader[2 * this.currentCategory] + this.queryHeader[(2 * this.currentCategory) + 1]) - this.addressInstance.Position, (long) (count - num));
                    int num3 = this.addressInstance.Read(buffer, offset, num);
                    num2 += num;
                }
            }
            return num2;
        }

        internal byte[] PrintDockingPane()
        {
            // Example: ranges (0,100) and (150,50) give a 150-byte buffer: bytes 0–99, then
            // 150–199.
            byte[] buffer = new byte[this.queryHeader[1] + this.queryHeader[3]];
            Stream stream = this.addressInstance;
            long offset = 0L;
            // Always reads from offset 0, so the first range is assumed to begin at the start of
            // the stream.
            stream.Seek(offset, SeekOrigin.Begin);
            this.addressInstance.Read(buffer, 0, (int) this.queryHeader[1]);
            Stream stream2 = this.addressInstance;
            offset = this.queryHeader[2];
            long num2 = stream2.Seek(offset, SeekOrigin.Begin);
            int num3 = this.addressInstance.Read(buffer, (int) this.queryHeader[1], (int) this.queryHeader[3]);
            return buffer;
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return -1L;
        }

        public override void SetLength(long value)
        {
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
        }
    }
}

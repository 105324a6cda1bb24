/*
 * Presents two byte ranges of an underlying stream as one forward-only, read-only stream. The
 * four-element array holds the start and length of the first range, then the start and length of
 * the second. The constructor positions the underlying stream at the first start, Read walks the
 * ranges in order, and DisposeOptions rewinds to the first range. CleanMethod instead copies both
 * ranges into one array, and Length reports their combined size.
 */
using System;
using System.IO;

namespace MivaFen.Mono
{
    internal class ActivityQueue : Stream
    {
        private Stream parentOptions;
        /// <summary>
        /// Exactly four entries: start0, length0, start1, length1.
        /// </summary>
        private long[] valuesPosition;
        /// <summary>
        /// Index of the range Read is currently in; 2 means both ranges are exhausted.
        /// </summary>
        private int addressCollection = 0;

        internal ActivityQueue(Stream parentOptions, long[] valuesPosition)
        {
            if (valuesPosition == null)
            {
                throw new System.ArgumentNullException(OutlineCollection.CleanVector(140760));
            }

            if (valuesPosition.Length != 4)
            {
                throw new System.ArgumentOutOfRangeException(OutlineCollection.CleanVector(140819));
            }

            this.parentOptions = parentOptions;
            this.valuesPosition = valuesPosition;
        
            addressCollection = 0;
            parentOptions.Position = valuesPosition[addressCollection];
        }

        internal void DisposeOptions()
        {
            addressCollection = 0;
            parentOptions.Position = valuesPosition[addressCollection];
        }

        public override long Length
        {
            get
            {
                return valuesPosition[1] + valuesPosition[3];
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

        /// <summary>
        /// The stream is not seekable: Position always reads 0 and ignores writes.
        /// </summary>
        public override long Position
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (addressCollection >= this.valuesPosition.Length / 2)
            {
                return 0;
            }
            
            // Reads no further than the current range end, measured from the underlying stream's
            // own position. With ranges (0,100) and (200,50), position 90 and count 20, num is 10.
            int num = (int)System.Math.Min(this.valuesPosition[2 * addressCollection] + this.valuesPosition[2 * addressCollection + 1] - parentOptions.Position, count);
            int read = parentOptions.Read(buffer, offset, num);
            // A short read returns at once without moving to the next range.
            if (read < num)
            {
                return read;
            }
            offset += num;
            int result = num;
            // Continuing the example, the remaining 10 bytes come from offset 200. A single call
            // crosses at most one range boundary.
            if (num < count)
            {
                addressCollection++;
                if (addressCollection < this.valuesPosition.Length / 2)
                {
                    parentOptions.Position = this.valuesPosition[2 * addressCollection];
                    num = (int)System.Math.Min(this.valuesPosition[2 * addressCollection] + this.valuesPosition[2 * addressCollection + 1] - parentOptions.Position, count - num);
                    int num2 = parentOptions.Read(buffer, offset, num);
                    result += num2;
                }
            }
            return result;
        }

        /// <summary>
        /// Sizes the buffer to both lengths together. The first part is read from offset 0 of the
        /// underlying stream and the second from the second range start.
        /// </summary>
        internal byte[] CleanMethod()
        {
            byte[] buffer = new byte[this.valuesPosition[1] + this.valuesPosition[3]];

            parentOptions.Seek(0, System.IO.SeekOrigin.Begin);
            int num = parentOptions.Read(buffer, 0, (int)this.valuesPosition[1]);
            
            long num2 = parentOptions.Seek(this.valuesPosition[2], System.IO.SeekOrigin.Begin);
            num = parentOptions.Read(buffer, (int)this.valuesPosition[1], (int)this.valuesPosition[3]);

            return buffer;
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, System.IO.SeekOrigin origin)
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
